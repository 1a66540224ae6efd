/*
 * Exposes the Category rows of the shared App.Context as a bindable list sorted by Description,
 * along with a selected item and commands that act on them. The list is always a new
 * ObservableCollection built from a fresh query, and it is replaced as a whole instead of being
 * edited in place. Save and delete call SaveChanges on the shared context, so every pending change
 * tracked there is committed, not only changes to categories. Add and edit only send a message
 * string through App.Msn. Edit and delete need Selection to be set first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Fatturo.Models;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using DevExpress.Xpf.Core;

namespace Fatturo.ViewModel
{
    public class CategoryViewModel : BaseClass
    {
        /// <summary>
        /// Null means nothing is selected, and in that case the edit and delete commands are
        /// disabled.
        /// </summary>
        Category m_cSelection;
        ObservableCollection<Category> m_cCategories;
        public ObservableCollection<Category> Categories
        {
            get { return m_cCategories; }
            // Replacing the whole collection raises the change notification, so bound views rebind
            // to the new instance.
            set
            {
                m_cCategories = value;
                OnPropertyChanged("Categories");
            }
        }
        public Category Selection
        {
            get { return m_cSelection; }
            set
            {
                m_cSelection = value;
                OnPropertyChanged("Selection");
            }
        }

        public CategoryViewModel()
        {
            Categories = new ObservableCollection<Category>(App.Context.Categories.OrderBy(c => c.Description));
        }

        public void UpdateListCategories()
        {
            // Runs the query again, so rows added or removed since construction appear. For
            // example, the descriptions "Viti" and "Bulloni" are listed as "Bulloni", "Viti".
            Categories = new ObservableCollection<Category>(App.Context.Categories.OrderBy(c => c.Description));
        }



        #region Command Definitions

        #region Save/Update Commands
        private ICommand _cmdSaveCommand;

        private bool CanSaveExecute(object param)
        {
            // Returns true only while the context's change tracker reports pending changes. The
            // parameter is ignored.
            if (App.Context.ChangeTracker.HasChanges())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void SaveExecute(object param)
        {
            try
            {
                // If this throws, the error box shows the exception message. The tracked changes
                // are left pending, so saving stays enabled.
                App.Context.SaveChanges();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\nMessaggio dell'errore: " + ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The command is created on the first get and the same instance is reused afterwards. Both
        /// delegates ignore their argument.
        /// </summary>
        public ICommand SaveCommand
        { get { if (_cmdSaveCommand == null) _cmdSaveCommand = new RelayCommand<Product>(p => this.SaveExecute(p), p => this.CanSaveExecute(p)); return _cmdSaveCommand; } }
        #endregion

        #region Add Commands
        private ICommand _cmdAddCommand;

        private bool CanAddExecute(object param)
        {
            return true;
        }

        private void AddExecute(object param)
        {
            // Does not touch the context. Creating the category is left to whatever handles this
            // message.
            App.Msn.NotifyColleagues("ViewOpenUnitCategoryAddWindowExecute");
        }

        public ICommand AddCommand
        { get { if (_cmdAddCommand == null) _cmdAddCommand = new RelayCommand<Category>(p => this.AddExecute(p), p => this.CanAddExecute(p)); return _cmdAddCommand; } }
        #endregion

        #region Edit Commands 
        private ICommand _cmdEditCommand;

        private bool CanEditExecute(object param)
        {
            // The same check guards delete, because both actions work on the selected category.
            if (Selection != null)
                return true;
            else
                return false;
        }

        private void EditExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewOpenUnitCategoryEditWindowExecute");
        }

        public ICommand CmdEditCategoryCommand
        { get { if (_cmdEditCommand == null) _cmdEditCommand = new RelayCommand<Category>(p => this.EditExecute(p), p => this.CanEditExecute(p)); return _cmdEditCommand; } }
        #endregion

        #region Delete Commands
        private ICommand _cmdDeleteCommand;

        private bool CanDeleteExecute(object param)
        {
            if (Selection != null)
                return true;
            else
                return false;
        }

        private void DeleteExecute(object param)
        {
            // Any result other than Yes returns before the context is changed.
            if (DXMessageBox.Show("Sicuro di voler eliminare la categoria selezionata?", "Fatturo", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;

            App.Context.Categories.Remove(Selection);
            // Cleared right after Remove, so edit and delete are disabled for the removed entity.
            Selection = null;

            // Unlike SaveExecute this call is not wrapped in try/catch, so a failed delete
            // propagates to the caller. After the save the list no longer shows the category.
            App.Context.SaveChanges();
            UpdateListCategories();
            // Rebuilds the product list of the main window. This requires App.m_cMainWnd and its
            // m_cProductVm to exist already.
            App.m_cMainWnd.m_cProductVm.UpdateList();
        }

        public ICommand CmdDeleteCategoryCommand
        { get { if (_cmdDeleteCommand == null) _cmdDeleteCommand = new RelayCommand<Category>(p => this.DeleteExecute(p), p => this.CanDeleteExecute(p)); return _cmdDeleteCommand; } }
        #endregion

        #endregion

    }
}
