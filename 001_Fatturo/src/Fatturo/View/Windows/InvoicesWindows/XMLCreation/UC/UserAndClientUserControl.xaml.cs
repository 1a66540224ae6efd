/*
 * WPF user control whose code-behind does nothing beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fatturo.View.Windows.InvoicesWindows.XMLCreation.UC
{
    /// <summary>
    /// Interaction logic for UserAndClientUserControl.xaml
    /// </summary>
    public partial class UserAndClientUserControl : UserControl
    {
        public UserAndClientUserControl()
        {
            // Creates the elements and bindings declared in the XAML; without it the control shows
            // nothing.
            InitializeComponent();
        }
    }
}
