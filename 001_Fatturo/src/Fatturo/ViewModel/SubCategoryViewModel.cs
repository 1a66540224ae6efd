/*
 * Lists sub-categories sorted by description and tracks the selected one. Adding and editing only
 * send messages through App.Msn. Deletion happens here: after confirmation the selection is
 * removed from App.Context and saved, this list is reloaded, and the main window's product view
 * model is asked to rebuild its lists.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Fatturo.Models;
using DevExpress.Xpf.Core;

namespace Fatturo.ViewModel
{
    public class SubCategoryViewModel : BaseClass
    {
        private SubCategory m_cSelection;
        private ObservableCollection<SubCategory> m_cSubCategories;

        private ICommand _cmdAddCommand;
        private ICommand _cmdEditCommand;
        private ICommand _cmdDeleteCommand;

        public ObservableCollection<SubCategory> SubCategories
        {
            get { return m_cSubCategories; }
            set
            {
                m_cSubCategories = value;
                OnPropertyChanged("SubCategories");
            }
        }

        public SubCategory Selection
        {
            get { return m_cSelection; }
            set
            {
                m_cSelection = value;
                OnPropertyChanged("Selection");
            }
        }
   
        public SubCategoryViewModel()
        {
            // Loaded once, sorted by description. UpdateListSubCategories repeats the query and
            // replaces the collection so bindings refresh.
            SubCategories = new ObservableCollection<SubCategory>(App.Context.SubCategories.OrderBy(c=>c.Description));
        }

        public void UpdateListSubCategories()
        {
            SubCategories = new ObservableCollection<SubCategory>(App.Context.SubCategories.OrderBy(c => c.Description));
        }

        private bool CanAddExecute(object param)
        {
            return true;
        }

        private void AddExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewOpenSubCategoryAddWindowExecute");
        }

        public ICommand AddCommand
        {
            get
            {
                if (_cmdAddCommand == null)
                {
                    _cmdAddCommand = new RelayCommand<SubCategory>(AddExecute, CanAddExecute);
                }
                return _cmdAddCommand;
            }
        }

        private bool CanEditExecute(object param)
        {
            // Edit and delete are enabled only while a sub-category is selected.
            if (Selection != null)
                return true;

            return false;
        }

        private void EditExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewOpenSubCategoryEditWindowExecute");
        }

        public ICommand CmdEditCategoryCommand
        {
            get
            {
                if (_cmdEditCommand == null)
                {
                    _cmdEditCommand = new RelayCommand<SubCategory>(EditExecute, CanEditExecute);
                }
                return _cmdEditCommand;
            }
        }

        private bool CanDeleteExecute(object param)
        {
            if (Selection != null)
                return true;

            return false;
        }

        private void DeleteExecute(object param)
        {
            // Any answer other than Yes leaves the data untouched.
            if (DXMessageBox.Show("Sicuro di voler eliminare la sottocategoria selezionata?", "Fatturo", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
             
            // The removal is written by the SaveChanges below, together with any other pending
            // change in the shared context.
            App.Context.SubCategories.Remove(Selection);
            Selection = null;

            App.Context.SaveChanges();
            UpdateListSubCategories();
            // The product view model's UpdateList runs after the save, so its lists are rebuilt
            // from the saved data.
            App.m_cMainWnd.m_cProductVm.UpdateList();
        }

        public ICommand CmdDeleteCategoryCommand
        {
            get
            {
                if (_cmdDeleteCommand == null)
                {
                    _cmdDeleteCommand = new RelayCommand<SubCategory>(DeleteExecute, CanDeleteExecute);
                }
                return _cmdDeleteCommand;
            }
        }
    }
}
