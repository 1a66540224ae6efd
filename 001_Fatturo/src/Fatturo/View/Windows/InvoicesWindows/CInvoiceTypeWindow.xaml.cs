using System.Windows;

namespace Fatturo.View.Windows.InvoicesWindows
{
    /// <summary>
    /// Logica di interazione per CInvoiceTypeWindow.xaml: scelta tra fattura e fattura PA. Chi la apre
    /// legge IsPaInvoice quando ShowDialog restituisce true.
    /// </summary>
    public partial class CInvoiceTypeWindow : Window
    {
        public bool IsPaInvoice;

        public CInvoiceTypeWindow()
        {
            InitializeComponent();
        }

        private void m_btnInvoice_Click(object sender, RoutedEventArgs e)
        {
            IsPaInvoice = false;
            DialogResult = true;
        }

        private void m_btnPAInvoice_Click(object sender, RoutedEventArgs e)
        {
            IsPaInvoice = true;
            DialogResult = true;
        }
    }
}
