/*
 * Exposes two commands for the update window, and each one only sends a message name through
 * App.Msn. The listeners registered for those names do the actual work. Messenger runs them
 * synchronously, so their exceptions reach the catch blocks here and are shown in a message box.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Fatturo.Models;

namespace Fatturo.ViewModel
{
    /// <summary>
    /// Finestra di aggiornamento: scarica la nuova versione oppure prosegue con quella installata.
    /// Entrambe le scelte passano da App.Msn, che conosce l'indirizzo dell'aggiornamento.
    /// </summary>
    public class UpdateViewModel : BaseClass
    {
        #region DownloadExecute

        private bool CanDownloadExecute(object param)
        {
            // Always true, so the download button is never disabled.
            return true;
        }

        private void DownloadExecute(object param)
        {
            try
            {
                // If no listener is registered for this name, Messenger ignores it and nothing
                // happens.
                App.Msn.NotifyColleagues("DownloadUpdateExecute");
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private ICommand _cmdDownloadCommand;

        public ICommand DownloadCommand
        {
            get
            {
                // The command is created on first read and then cached, so every binding gets the
                // same instance.
                return _cmdDownloadCommand ?? (_cmdDownloadCommand = new RelayCommand<object>(param => DownloadExecute(param), param => CanDownloadExecute(param)));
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
                // Closing goes through the same messenger, so the window is closed by whoever
                // listens for this name rather than by this class.
                App.Msn.NotifyColleagues("CloseViewUpdateInfoExecute");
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
                return _cmdCloseCommand ?? (_cmdCloseCommand = new RelayCommand<object>(param => CloseExecute(param), param => CanCloseExecute(param)));
            }
        }

        #endregion
    }
}
