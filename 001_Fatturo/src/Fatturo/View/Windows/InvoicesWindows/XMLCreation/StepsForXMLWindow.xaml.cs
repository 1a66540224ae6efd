using System.Windows;
using System.Windows.Controls;

namespace Fatturo.View.Windows.InvoicesWindows.XMLCreation
{
    /// <summary>
    /// Interaction logic for StepsForXMLWindow.xaml
    /// </summary>
    public partial class StepsForXMLWindow : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Only loads the XAML; the window's content and bindings are defined in markup.
        /// </summary>
        public StepsForXMLWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Mostra il file XML appena salvato.
        /// </summary>
        private void m_btnView_Click(object sender, RoutedEventArgs e)
        {
            CInvoiceViewerWindow viewer = new CInvoiceViewerWindow();
            viewer.Owner = this;
            viewer.m_InvoiceBrowser.Navigate(new System.Uri(App.m_cMainWnd.CurInvoicePa));
            viewer.ShowDialog();
        }

        /// <summary>
        /// Chiude la procedura e la finestra fattura, poi apre la firma del file.
        /// </summary>
        private void m_btnSign_Click(object sender, RoutedEventArgs e)
        {
            App.Msn.NotifyColleagues("ViewCloseStepsForXmlExecute");
            App.Msn.NotifyColleagues("ViewCloseXmlProcedureExecute");
            App.Msn.NotifyColleagues("ViewCloseCreateInvoiceWindowExecute");
            App.Msn.NotifyColleagues("ViewSignInvoiceExecute");
        }
    }
}
