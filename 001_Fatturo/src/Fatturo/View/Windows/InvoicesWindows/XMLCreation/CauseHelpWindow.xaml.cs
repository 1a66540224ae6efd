/*
 * DevExpress window whose code-behind does nothing beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fatturo.View.Windows.InvoicesWindows.XMLCreation
{
    /// <summary>
    /// Interaction logic for CauseHelpWindow.xaml
    /// </summary>
    public partial class CauseHelpWindow : DevExpress.Xpf.Core.DXWindow
    {
        public CauseHelpWindow()
        {
            // Builds the elements declared in the XAML; without this call the window opens empty.
            InitializeComponent();
        }
    }
}
