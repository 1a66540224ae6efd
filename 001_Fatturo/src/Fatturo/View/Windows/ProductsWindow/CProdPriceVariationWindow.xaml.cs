/*
 * Code-behind for a dialog that asks for a product price variation. The variation field gets focus
 * at construction, and OK closes the window with a true result.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fatturo.View.Windows.ProductsWindow
{
    /// <summary>
    /// Logica di interazione per CProdPriceVariationWindow.xaml
    /// </summary>
    public partial class CProdPriceVariationWindow : Window
    {
        public CProdPriceVariationWindow()
        {
            InitializeComponent();
            m_cVariation.Focus();
        }
        private void m_btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
