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
    }
}
