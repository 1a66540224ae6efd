/*
 * WPF user control whose code-behind does nothing beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fatturo.View.Windows.InvoicesWindows.XMLCreation.UC
{
    /// <summary>
    /// Interaction logic for ContractUserControl.xaml
    /// </summary>
    public partial class ContractUserControl : UserControl
    {
        public ContractUserControl()
        {
            // Loads the XAML content; without this call none of the declared elements exist.
            InitializeComponent();
        }
    }
}
