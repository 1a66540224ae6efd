/*
 * Backs the payment-method screen by keeping a list of Payment entities read from the shared
 * App.Context, ordered by Description, plus the one the user has selected. Add and Edit both send
 * "ViewInfoTypPaymentExecute" through App.Msn, and that message applies to whatever Selection
 * holds. Save, Delete and Go Back write pending context changes with SaveChanges and then rebuild
 * the list from the database. Undo rolls the context back and sends "ViewTypePaymentExecute", the
 * same message Go Back sends. Several Can* checks read Selection or ChangeTracker.HasChanges, so
 * which commands are enabled depends on that shared state.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using Fatturo.Models;
using System.Windows.Input;
using System.Collections.Generic;

namespace Fatturo.ViewModel
{
    /// <summary>
    /// Each command property creates its RelayCommand on first read and returns that same instance
    /// afterwards.
    /// </summary>
    public class PaymentViewModel : BaseClass
    {
        #region Private

        private Payment m_cSelectedPayment = null;
        private ObservableCollection<Payment> m_cPayments = null;

        private ICommand _cmdAddNewCommand =null;
        private ICommand _cmdSaveCommand = null;
        private ICommand _cmdDeleteTypePagCommand = null;
        private ICommand _cmdCloseCommand = null;
        private ICommand _cmdUnSavePaymentTypeInfoCommand = null;
        private ICommand _cmdGoBackCommand = null;
        private ICommand _cmdEditPaymentTypeCommand = null;
        #endregion

        public PaymentViewModel() 
        {
            // Fills Payments as soon as the view model exists, so App.Context must already be
            // usable when the constructor runs.
            UpdateList();
        }

        public void UpdateList()
        {
            // Builds a new collection instead of refreshing the existing one. The setter then
            // raises "Payments", so a bound grid swaps sources, and a selected object may no
            // longer be one of its items.
            Payments = new ObservableCollection<Payment>(App.Context.Payments.OrderBy(c => c.Description).ToList());
        }

        public ObservableCollection<Payment> Payments
        {
            get { return m_cPayments; }
            set
            {
                m_cPayments = value;
                OnPropertyChanged("Payments");
            }
        }

        public Payment Selection
        {
            get { return m_cSelectedPayment; }
            set
            {
                // Setting the same reference again returns without raising "Selection".
                if (value == m_cSelectedPayment)
                    return;

                m_cSelectedPayment = value;
                OnPropertyChanged("Selection");
            }
        }


        //--->ADD PAYMENT
        #region AddPayment
        private bool CanAddNewExecute(object param)
        {
            return true;
        }
        private void AddNewExecute(object param)
        {
            if (Selection != null) 
            {
                // Clearing Selection first raises a "Selection" change to null before the new item
                // is assigned.
                Selection = null;
            }

            Selection = new Payment();
            // Adding to Local makes the context track the new Payment as added without saving it.
            // HasChanges then turns true, which enables Save and Undo. The item is not in Payments
            // until UpdateList runs after a save.
            App.Context.Payments.Local.Add(Selection);
            App.Msn.NotifyColleagues("ViewInfoTypPaymentExecute");
        }

        public ICommand AddNewCommand
        {
            get
            {
                
                if (_cmdAddNewCommand == null)
                {
                    
                    _cmdAddNewCommand = new RelayCommand<Payment>(AddNewExecute, CanAddNewExecute);
                }
                return _cmdAddNewCommand;
            }
        }
        #endregion
        //---ADD PAYMENT<---



        //--->Save
        #region Save
        private bool CanSaveExecute(object param)
        {
            // Save stays disabled until the shared context has tracked changes, including those
            // made on other screens that use App.Context.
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
                App.Context.SaveChanges();
                // The list is rebuilt only after a successful save; if the save throws, the list
                // and pending changes are left as they were.
                UpdateList();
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
                    // The command is built with a Payment type argument, but SaveExecute ignores
                    // its parameter.
                    _cmdSaveCommand = new RelayCommand<Payment>(SaveExecute, CanSaveExecute);
                }
                return _cmdSaveCommand;
            }
        }
        #endregion
        //---Save<---



        //--->DELETE TYPE PAYMENT
        #region DeleteTypePayment
        private bool CanDeletePaymentTypeExecute(object param)
        {
            // Delete needs a selected payment, so CloseExecute, which clears Selection, disables
            // it.
            if (Selection != null)
            {
                return true;
            }
            return false;
        }
        private void DeletePaymentTypeExecute(object param)
        {
            try
            {
                if (Selection != null)
                {
                    if (DXMessageBox.Show("Sicuro di voler eliminare la modalità di pagamento selezionata?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        
                        // The entity is removed and saved at once, so the removal does not wait
                        // for the Save command.
                        App.Context.Payments.Remove(Selection);
                        App.Context.SaveChanges();
                        UpdateList();
                    }
                }
                else
                {
                    // This branch is normally unreachable because CanDeletePaymentTypeExecute
                    // needs a Selection. The exception exists only to route the message through
                    // the catch below and show it to the user.
                    throw new Exception("Non puoi eliminare una modalità di pagamento senza prima selezionarla.");
                }
            }
            catch (Exception e)
            {
                DXMessageBox.Show(e.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand CmdDeleteTypePayment
        {
            get
            {
                if (_cmdDeleteTypePagCommand == null)
                {
                    _cmdDeleteTypePagCommand = new RelayCommand<Payment>(DeletePaymentTypeExecute, CanDeletePaymentTypeExecute);
                }
                return _cmdDeleteTypePagCommand;
            }
        }
        #endregion
        //---DELETE TYPE PAYMENT<---

        //--->Close
        #region Close
        private bool CanCloseExecute(object parameter)
        {
            return true;
        }
        private void CloseExecute(object parameter)
        {
            // Close only clears Selection. Pending context changes stay pending and remain visible
            // to Save and Undo.
            Selection = null;
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_cmdCloseCommand == null)
                {
                    _cmdCloseCommand = new RelayCommand<Payment>(CloseExecute, CanCloseExecute);
                }
                return _cmdCloseCommand;
            }
        }
        #endregion
        //---Close<---
        //--->UNSAVE PAYMENT TYPE INFO COMMAND
        #region UnSavePaymentTypeInfoCommand
        public bool CanUnSavePaymentTypeInfoCommand(object param)
        {
            // Undo is available only while the context tracks changes, the same test that Save
            // uses.
            if (App.Context.ChangeTracker.HasChanges() == true)
            {
                return true;
            }
            return false;
        }
        public void UnSavePaymentTypeInfoExecute(object param)
        {
            if (DXMessageBox.Show("Sei sicuro di voler annullare le modifiche effettuate?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // RollBack runs on the shared context, so it discards pending changes of every
                // kind, not just payment ones. Payments is not rebuilt here.
                App.Context.RollBack();
                App.Msn.NotifyColleagues("ViewTypePaymentExecute");
            }
        }
        public ICommand CmdUnSavePaymentTypeInfoCommand
        {
            get
            {
                if (_cmdUnSavePaymentTypeInfoCommand == null)
                {
                    _cmdUnSavePaymentTypeInfoCommand = new RelayCommand<Payment>(UnSavePaymentTypeInfoExecute, CanUnSavePaymentTypeInfoCommand);
                }
                return _cmdUnSavePaymentTypeInfoCommand;
            }
        }
        #endregion
        //---UNSAVE PAYMENT TYPE INFO COMMAND<---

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
                UpdateList();
                App.Msn.NotifyColleagues("ViewTypePaymentExecute");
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
                    _cmdGoBackCommand = new RelayCommand<Payment>(GoBackExecute, CanGoBackExecute);
                }
                return _cmdGoBackCommand;
            }
        }
        #endregion
        //---GO BACK COMMAND<--

        #region EditPaymentType
        #region EditPaymentTypeCommand
        public bool CanEditPaymentTypeExecute(object param)
        {
            if (Selection != null)
            {
                return true;
            }
            return false;
        }
        private void EditPaymentTypeExecute(object param)
        {
            // Sends the same message as Add, but applies it to the existing Selection.
            App.Msn.NotifyColleagues("ViewInfoTypPaymentExecute");
        }

        public ICommand CmdEditPaymentTypeCommand
        {
            get
            {
                if (_cmdEditPaymentTypeCommand == null)
                {
                    _cmdEditPaymentTypeCommand = new RelayCommand<Payment>(EditPaymentTypeExecute, CanEditPaymentTypeExecute);
                }
                return _cmdEditPaymentTypeCommand;
            }
        }
        #endregion
        #endregion
    }
}
