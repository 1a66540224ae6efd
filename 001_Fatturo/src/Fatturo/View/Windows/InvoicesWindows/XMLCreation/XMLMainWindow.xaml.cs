/*
 * DevExpress window whose code-behind does nothing beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Fatturo.View.Windows.InvoicesWindows.XMLCreation.UC;
using Fatturo.ViewModel;
using DevExpress.Xpf.Core;

namespace Fatturo.View.Windows.InvoicesWindows.XMLCreation
{
    /// <summary>
    /// Interaction logic for XMLMainWindow.xaml
    /// </summary>
    public partial class XMLMainWindow : DXWindow
    {
        public XMLMainWindow()
        {
            // Builds every element declared in the window's XAML; it must run before any named
            // element is used, or that element is still null.
            InitializeComponent();              
        }
        
    }
}
