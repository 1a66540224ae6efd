/*
 * Backs the VAT rate screen by keeping Vats, a list read from the shared App.Context, together
 * with the selected rate and a search text. Add and Edit send "ViewInfoVatExecute" through
 * App.Msn, and that message applies to whatever Selection holds. Undo and Go Back both end by
 * sending "ViewVatExecute". Writing the Search property runs the filter at once, replacing Vats
 * with the rates whose code or description contains the text. Save, Delete and Go Back use
 * SaveChanges on the same context, so a save also writes pending changes from elsewhere, and
 * Delete rolls the context back when its save fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using Fatturo.Models;
using System.Windows.Input;

namespace Fatturo.ViewModel
{
    public class VatViewModel : BaseClass
    {
        #region Private

        /// <summary>
        /// Holds the text last written to Search. While it is null, no filtering has been applied.
        /// </summary>
        private string m_csSearch = null;
        private VAT m_cSelection = null;
        private ObservableCollection<VAT> m_cVats = null;

        private ICommand _cmdSaveCommand = null;
        private ICommand _cmdAddCommand = null;
        private ICommand _cmdEditCommand = null;
        private ICommand _cmdDeleteCommand = null;
        private ICommand _cmdSearchVatByParameters = null;
        private ICommand _cmdUnSaveVatInfoCommand = null;
        private ICommand _cmdGoBackCommand = null;
        #endregion

        //--->PUBLIC
        #region Public
        public ObservableCollection<VAT> Vats
        {
            get { return m_cVats; }
            set
            {
                m_cVats = value;
                OnPropertyChanged("Vats");
            }
        }

        public VAT Selection
        {
            get { return m_cSelection; }
            set
            {
                // Unlike the Payment screen, this setter raises "Selection" even when the same
                // value is assigned again.
                m_cSelection = value;
                OnPropertyChanged("Selection");
            }
        }
        #endregion
        //---PUBLIC<---


        public VatViewModel() 
        {
            // Loads the list with the same query as UpdateListVat, ordered by Description.
            Vats = new ObservableCollection<VAT>(App.Context.VATs.OrderBy(c => c.Description).ToList());
        }

        public void UpdateListVat()
        {
            Vats = new ObservableCollection<VAT>(App.Context.VATs.OrderBy(c => c.Description).ToList());
        }
        //--->Save
        #region SAVE
        private bool CanSaveExecute(object param)
        {
            // Save is enabled only while the shared context tracks changes, for example right
            // after AddExecute.
            if (App.Context.ChangeTracker.HasChanges() == true)
            {
                return true;
            }
            return false;
        }
        private void SaveExecute(object param)
        {
            try
            {
                // Vats is not rebuilt after saving, so the grid keeps its current collection and
                // its current order.
                App.Context.SaveChanges();

            }
            catch (Exception e)
            {
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\n" +
                "Messaggio dell'errore: " + e.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (_cmdSaveCommand == null)
                {
                    _cmdSaveCommand = new RelayCommand<VAT>(SaveExecute, CanSaveExecute);
                }
                return _cmdSaveCommand;
            }
        }
        #endregion
        //---SAVE<---

        //--->Add
        #region ADD
        private bool CanAddExecute(object param)
        {

            return true;
        }
        private void AddExecute(object param)
        {
            if (Selection != null)
            {
                Selection = null;
            }

            Selection = new VAT();
            // The new VAT is tracked as added in the context but is not written until a save. It
            // also does not appear in Vats until the list is rebuilt.
            App.Context.VATs.Local.Add(Selection);
            App.Msn.NotifyColleagues("ViewInfoVatExecute");
        }

        public ICommand AddCommand
        {
            get
            {
                if (_cmdAddCommand == null)
                {
                    _cmdAddCommand = new RelayCommand<VAT>(AddExecute, CanAddExecute);
                }
                return _cmdAddCommand;
            }
        }
        #endregion
        //---Add<---

        //--->Edit
        #region Edit
        #region EditCommand
        private bool CanEditExecute(object param)
        {
            // Edit does nothing but send a message, so it needs a selected rate for the receiving
            // screen to show.
            if (Selection != null)
            {
                return true;
            }
            return false;
        }
        private void EditExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewInfoVatExecute");
        }

        public ICommand CmdEditVatCommand
        {
            get
            {
                if (_cmdEditCommand == null)
                {
                    _cmdEditCommand = new RelayCommand<VAT>(EditExecute, CanEditExecute);
                }
                return _cmdEditCommand;
            }
        }
        #endregion
        #endregion
        //---Edit<---

        //--->DELETE VAT
        #region DeleteVat
        private bool CanDeleteExecute(object param)
        {
            if (Selection != null)
            {
                return true;
            }
            return false;
        }
        private void DeleteExecute(object param)
        {
            try
            {
                // Any answer other than Yes, including closing the dialog, leaves the context
                // untouched.
                if (DXMessageBox.Show("Sicuro di voler eliminare l'aliquota iva selezionata?", "Fatturo", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                   return;
                }

                App.Context.VATs.Remove(Selection);

                // Selection is cleared before saving, so if the save fails the selection stays
                // empty even though the rate remains.
                Selection = null;

                App.Context.SaveChanges();

                // The list is rebuilt only when the save succeeds; if it fails the pending
                // changes are undone, so the rate stays in the context as in the grid.
                UpdateListVat();
            }
            catch (Exception)
            {
                // The exception is not shown. Every failure gets the same text, which says the
                // rate may still be linked to a product.
                App.Context.RollBack();
                DXMessageBox.Show("Impossibile eliminare questa aliquota IVA, verificare se è stata già associata ad un prodotto, in tal caso modificare l'aliquota di riferimento nel prodotto e ripetere l'operazione.");
            }
        }

        public ICommand CmdDeleteVatCommand
        {
            get
            {
                if (_cmdDeleteCommand == null)
                {
                    _cmdDeleteCommand = new RelayCommand<VAT>(DeleteExecute, CanDeleteExecute);
                }
                return _cmdDeleteCommand;
            }
        }
        #endregion
        //---DELETE VAT<---

        #region SearchVatByParameters

        public string Search
        {
            get { return m_csSearch; }
            set
            {
                if (value == m_csSearch)
                    return;

                m_csSearch = value;
                OnPropertyChanged("Search");
                // Every distinct value written to Search runs the filter at once, so the search
                // command is not needed for typing-driven search.
                SearchVatByParameterExecute(m_csSearch);
            }
        }

        private bool CanSearchVatByParameters(object parameter)
        {
            return true;
        }

        private void SearchVatByParameterExecute(object parameter)
        {
            // With a null Search the list is left unchanged. With an empty string every rate whose
            // Code or Description is not null matches, because Contains("") is true.
            if (Search != null)
            {
                // Both sides are lower-cased so matching ignores case. For example, Search
                // "Esente" becomes "esente" and matches a Description of "ESENTE art. 10".
                string search = Search.ToLower();
                var foundVats = App.Context.VATs
                    .Where(c => (c.Code != null && c.Code.ToLower().Contains(search)) || (c.Description != null && c.Description.ToLower().Contains(search)));

                // Unlike UpdateListVat, the results are not ordered by Description.
                Vats = new ObservableCollection<VAT>(foundVats);
            }
        }

        public ICommand SearchVatByParametersCommand
        {
            get
            {
                if (_cmdSearchVatByParameters == null)
                {
                    // SearchVatByParameterExecute reads the Search property, not the command
                    // parameter, so the command filters on the current search text.
                    _cmdSearchVatByParameters = new RelayCommand<VAT>(SearchVatByParameterExecute, CanSearchVatByParameters);
                }
                return _cmdSearchVatByParameters;
            }
        }
        #endregion


        #region UnSaveVatInfoCommand
        public bool CanUnSaveVatInfoCommand(object param)
        {
            if (App.Context.ChangeTracker.HasChanges() == true)
            {
                return true;
            }
            return false;
        }
        public void UnSaveVatInfoExecute(object param)
        {
            if (DXMessageBox.Show("Sei sicuro di voler annullare le modifiche effettuate?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {

                // RollBack runs on the shared context and discards all pending changes. Vats is
                // not rebuilt before the message is sent.
                App.Context.RollBack();
                App.Msn.NotifyColleagues("ViewVatExecute");
            }
        }
        public ICommand CmdUnSaveVatInfoCommand
        {
            get
            {
                if (_cmdUnSaveVatInfoCommand == null)
                {
                    _cmdUnSaveVatInfoCommand = new RelayCommand<VAT>(UnSaveVatInfoExecute, CanUnSaveVatInfoCommand);
                }
                return _cmdUnSaveVatInfoCommand;
            }
        }
        #endregion


        //--->GO BACK COMMAND
        #region GoBackCommand
        public bool CanGoBackExecute(object param)
        {
            return true;
        }
        public void GoBackExecute(object param)
        {
            // Going back saves pending changes with no confirmation; a failing save is shown and
            // the page stays open.
            try
            {
                App.Context.SaveChanges();
                UpdateListVat();
                App.Msn.NotifyColleagues("ViewVatExecute");
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\nMessaggio dell'errore: " + ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        public ICommand CmdGoBackCommand
        {
            get
            {
                if (_cmdGoBackCommand == null)
                {
                    // The command instance is created once and cached, like the others. Its
                    // execute method ignores its parameter.
                    _cmdGoBackCommand = new RelayCommand<Product>(GoBackExecute, CanGoBackExecute);
                }
                return _cmdGoBackCommand;
            }
        }
        #endregion
        //---GO BACK COMMAND<--
    }
}
