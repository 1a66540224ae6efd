/*
 * Backs a serial-entry window that offers three commands: confirm a typed serial, start in demo
 * mode, or close. When a command succeeds it broadcasts "ViewCloseInsertSerialWindowExecute"
 * through App.Msn and leaves its outcome in the public fields startDemoResult and
 * SerialCodeConfirm. The demo path also keeps an encrypted print counter in the user settings. It
 * creates the counter on first use and tells the user whether the single demo print is still
 * available. An exception inside any command is shown in a message box and does not propagate.
 */
using Fatturo.Models;
using System;
using System.Data.Entity;
using System.Windows;
using System.Windows.Input;

namespace Fatturo.ViewModel

{
    public class InsertSerialViewModel : BaseClass
    {
        #region "Private Variables"

        private string _SerialCode;


        #endregion

        #region Public Properties

        public string SerialCode
        {
            get { return _SerialCode; }
            set { _SerialCode = value; OnPropertyChanged("SerialCode"); }
        }



        #endregion
        /// <summary>
        /// Set to true by both the demo and close commands before anything that could throw. The
        /// confirm command never touches it, so after a serial is confirmed it is still false
        /// unless another command ran first.
        /// </summary>
        public bool startDemoResult;

        #region StartDemoExecute

        private bool CanStartDemoExecute(object param)
        {
            return true;
        }

        private void StartDemoExecute(object param)
        {
            try
            {
                startDemoResult = true;
                // Imposto lo stile per il messaggio
                DevExpress.Xpf.Core.ThemeManager.ApplicationThemeName = "Office2013";

                // A missing or empty counter means no demo print has been recorded yet. The
                // counter is seeded with the encrypted text "0" and saved before the reminder
                // appears.
                if (Properties.Settings.Default.PrintCount == null || Properties.Settings.Default.PrintCount == "")
                {
                    Properties.Settings.Default.PrintCount = StringCipher.Encrypt("0", "PRINT_COUNT_KEY_PLACEHOLDER");
                    Properties.Settings.Default.Save();
                    DevExpress.Xpf.Core.DXMessageBox.Show("Ti ricordiamo che è possibile stampare una sola fattura in versione demo", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else if (Convert.ToInt32(StringCipher.Decrypt(Properties.Settings.Default.PrintCount.ToString(), "PRINT_COUNT_KEY_PLACEHOLDER")) > 0)
                {
                    // Visualizzo il messaggio di avvertimento, avendo già eseguito una stampa in demo
                    DevExpress.Xpf.Core.DXMessageBox.Show("E' già stata effettuata la stampa di una fattura in modalità demo. Non è possibile eseguirne ulteriori", "Attenzione! Stampa fatture non eseguibile", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                else
                {
                    // The stored counter decrypted to zero or less, so the one demo print is still
                    // available and only the reminder is shown.
                    DevExpress.Xpf.Core.DXMessageBox.Show("Ti ricordiamo che è possibile stampare una sola fattura in versione demo", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }

                
                // Reached from all three branches, including when the demo print was already used.
                // If decryption or the integer conversion throws, control jumps to the catch and
                // no close request is sent, although startDemoResult is already true.
                App.Msn.NotifyColleagues("ViewCloseInsertSerialWindowExecute");
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        private ICommand _cmdStartDemoCommand;

        public ICommand StartDemoCommand
        {
            get
            {
                if (_cmdStartDemoCommand == null)
                {
                    // Created once on first access and then cached. Both delegates ignore the
                    // parameter.
                    _cmdStartDemoCommand = new RelayCommand<Invoice>(param => StartDemoExecute(param), param => CanStartDemoExecute(param));
                }

                return _cmdStartDemoCommand;
            }
        }

        #endregion

        #region ActiveExecute

        private bool CanActiveExecute(object param)
        {
            return true;
        }

        private void ActiveExecute(object param)
        {
            try
            {

                //Verifico la presenza del seriale
                if (string.IsNullOrEmpty(SerialCode))
                {
                    // Only null or empty text is rejected here. A serial made only of spaces
                    // passes and is copied as it is.
                    DevExpress.Xpf.Core.DXMessageBox.Show("Per proseguire è necessario inserire un seriale valido");
                    return;
                }
                else
                {
                    // This is the only path that changes SerialCodeConfirm, so it stays "" unless
                    // a non-empty serial was confirmed.
                    SerialCodeConfirm = SerialCode;
                    App.Msn.NotifyColleagues("ViewCloseInsertSerialWindowExecute");
                }



         
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        private ICommand _cmdActiveCommand;

        public ICommand ActiveCommand
        {
            get
            {
                if (_cmdActiveCommand == null)
                {
                    _cmdActiveCommand = new RelayCommand<Invoice>(param => ActiveExecute(param), param => CanActiveExecute(param));

                }

                return _cmdActiveCommand;
            }
        }

        #endregion


        #region CloseExecute

        private bool CanCloseExecute(object param)
        {
            return true;
        }

        private void CloseExecute(object param)
        {
            try
            {
                // Closing without a serial counts as choosing the demo. Unlike StartDemoExecute,
                // it neither checks nor creates the print counter.
                startDemoResult = true;
                App.Msn.NotifyColleagues("ViewCloseInsertSerialWindowExecute");
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        private ICommand _cmdCloseCommand;

        public ICommand CloseCommand
        {
            get
            {
                if (_cmdCloseCommand == null)
                {
                    _cmdCloseCommand = new RelayCommand<Invoice>(param => CloseExecute(param), param => CanCloseExecute(param));

                }

                return _cmdCloseCommand;
            }
        }

        #endregion


        /// <summary>
        /// Empty until ActiveExecute copies SerialCode into it. Unlike SerialCode, it is a plain
        /// field and raises no property-change notification.
        /// </summary>
        public string SerialCodeConfirm = "";

    }
}
