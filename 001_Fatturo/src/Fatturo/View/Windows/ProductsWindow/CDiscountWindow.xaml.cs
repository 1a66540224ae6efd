using System.Windows;

namespace Fatturo.View.Windows.ProductsWindow
{
    /// <summary>
    /// Logica di interazione per CDiscountWindow.xaml. Chi la apre legge m_cDiscount quando
    /// ShowDialog restituisce true.
    /// </summary>
    public partial class CDiscountWindow : Window
    {
        public CDiscountWindow()
        {
            InitializeComponent();
            m_cDiscount.Focus();
        }

        private void m_btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
