using System.Windows;
using Microsoft.Win32;

namespace Fatturo.View.Windows.UserWindows
{
    /// <summary>
    /// Logica di interazione per SplashPubblicitarioWindow.xaml. App la mostra con ShowDialog finché
    /// ShowPub vale 0 e la chiude dopo aver aperto la finestra principale.
    /// </summary>
    public partial class SplashPubblicitarioWindow : Window
    {
        public SplashPubblicitarioWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nasconde la finestra, che termina ShowDialog senza chiuderla: finché App non apre la
        /// finestra principale nessuna finestra si chiude, e l'applicazione non termina.
        /// "Non mostrare più" scrive ShowPub=1 nella chiave che App legge all'avvio.
        /// </summary>
        private void m_btnContinue_Click(object sender, RoutedEventArgs e)
        {
            if (m_chkDontShow.IsChecked == true)
            {
                RegistryKey myKey = Registry.CurrentUser.CreateSubKey("Software\\Applicazioni RENNOLOR Software\\Fatturo");
                myKey.SetValue("ShowPub", 1, RegistryValueKind.DWord);
                myKey.Close();
            }
            Hide();
        }
    }
}
