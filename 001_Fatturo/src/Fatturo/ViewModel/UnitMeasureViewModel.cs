/*
 * Exposes the Measurement rows of the shared App.Context as a list ordered by Description,
 * together with the currently selected unit. The commands work as follows: saving commits the
 * context, adding and editing send message strings through App.Msn, and deleting removes the
 * selected unit after a Yes/No prompt. Each refresh queries the context again and assigns a new
 * ObservableCollection, and the setter raises the notification for it. A successful delete saves
 * immediately, then rebuilds this list and the product list of the main window, in that order.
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
    public class UnitMeasureViewModel : BaseClass
    {
        /// <summary>
        /// Set by the view. Edit and delete are enabled only while this is not null.
        /// </summary>
        Measurement m_cSelection;
        ObservableCollection<Measurement> m_cMeasurements;
        /// <summary>
        /// The setter always raises "Measurements", even when the same instance is assigned again.
        /// </summary>
        public ObservableCollection<Measurement> Measurements
        {
            get { return m_cMeasurements; }
            set
            {
                m_cMeasurements = value;
                OnPropertyChanged("Measurements");
            }
        }
        public Measurement Selection
        {
            get { return m_cSelection; }
            set
            {
                m_cSelection = value;
                OnPropertyChanged("Selection");
            }
        }

        public UnitMeasureViewModel()
        {
            Measurements = new ObservableCollection<Measurement>(App.Context.Measurements.OrderBy(c => c.Description));
        }

        public void UpdateListMeasurements()
        {
            // Sorts ascending by Description. For example, "pz", "kg", "m" become "kg", "m", "pz".
            // A new collection is assigned, so any bound selection may reset.
            Measurements = new ObservableCollection<Measurement>(App.Context.Measurements.OrderBy(c => c.Description));
        }

        #region Command Definitions

        #region Save/Update Commands
        private ICommand _cmdSaveCommand;

        private bool CanSaveExecute(object param)
        {
            // Enabled only while the change tracker has pending changes. Those changes can come
            // from any code sharing App.Context.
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
                // On an exception, only the message box appears. Nothing is rolled back here, so
                // the pending edits stay tracked.
                App.Context.SaveChanges();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\nMessaggio dell'errore: " + ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Created lazily and cached in _cmdSaveCommand. The command parameter is never used.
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
            // Sends only the message string, and no Measurement is created here.
            App.Msn.NotifyColleagues("ViewOpenUnitMeasureAddWindowExecute");
        }

        public ICommand AddCommand
        { get { if (_cmdAddCommand == null) _cmdAddCommand = new RelayCommand<Measurement>(p => this.AddExecute(p), p => this.CanAddExecute(p)); return _cmdAddCommand; } }
        #endregion

        #region Edit Commands 
        private ICommand _cmdEditCommand;

        private bool CanEditExecute(object param)
        {
            // Shared guard: edit and delete both act on Selection.
            if (Selection != null)
                return true;
            else
                return false;
        }

        private void EditExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewOpenUnitMeasureEditWindowExecute");
        }

        public ICommand CmdEditMeasureCommand
        { get { if (_cmdEditCommand == null) _cmdEditCommand = new RelayCommand<Measurement>(p => this.EditExecute(p), p => this.CanEditExecute(p)); return _cmdEditCommand; } }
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
            // Closing the box or choosing No leaves the context unchanged.
            if (DXMessageBox.Show("Sicuro di voler eliminare l'unità di misura selezionata?", "Fatturo", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;

            App.Context.Measurements.Remove(Selection);
            // Selection is cleared before saving, so it never points at the removed unit.
            Selection = null;

            // Saved at once and outside any try/catch, so a database error here is not shown in
            // the error box used by SaveExecute. After the save the list no longer shows the unit.
            App.Context.SaveChanges();
            UpdateListMeasurements();
            // Refreshes products after the units, using the product view model held by the main
            // window.
            App.m_cMainWnd.m_cProductVm.UpdateList();
        }

        public ICommand CmdDeleteMeasureCommand
        { get { if (_cmdDeleteCommand == null) _cmdDeleteCommand = new RelayCommand<Measurement>(p => this.DeleteExecute(p), p => this.CanDeleteExecute(p)); return _cmdDeleteCommand; } }
        #endregion

        #endregion

    }
}
