/*
 * Code-behind for a window that shows an invoice in a browser control. Exit closes it with a true
 * dialog result, and Print prints the loaded page.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fatturo.View.Windows.InvoicesWindows
{
    /// <summary>
    /// Logica di interazione per CInvoiceViewerWindow.xaml
    /// </summary>
    public partial class CInvoiceViewerWindow : Window
    {
        public CInvoiceViewerWindow()
        {
            InitializeComponent();
        }

       
        private void m_btnExit_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void M_btnPrint_OnClick(object sender, RoutedEventArgs e)
        {
            // The browser's MSHTML document runs the print command, and passing true asks it to
            // show the print dialog.
            mshtml.IHTMLDocument2 doc = m_InvoiceBrowser.Document as mshtml.IHTMLDocument2;
            doc.execCommand("Print", true, null);
        }
    }
}
