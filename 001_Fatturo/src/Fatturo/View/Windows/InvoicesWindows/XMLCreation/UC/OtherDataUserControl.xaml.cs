/*
 * WPF user control whose code-behind does nothing beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fatturo.View.Windows.InvoicesWindows.XMLCreation.UC
{
    /// <summary>
    /// Interaction logic for OtherDataUserControl.xaml
    /// </summary>
    public partial class OtherDataUserControl : System.Windows.Controls.UserControl
    {
        public OtherDataUserControl()
        {
            // Creates the elements declared in the XAML; without it the control shows nothing.
            InitializeComponent();
        }
    }
}
