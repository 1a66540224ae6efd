/*
 * A window whose button sends "OpenBrowserViewLexExecute" through App.Msn, which runs every
 * listener registered under that name in order, or does nothing if there are none.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace Fatturo.View.Windows.HelpWindows
{
    /// <summary>
    /// Logica di interazione per DocLexWindow.xaml (DataContext MainWindowViewModel).
    /// </summary>
    public partial class DocLexWindow : DXWindow
    {
        public DocLexWindow()
        {
            InitializeComponent();
        }

        private void m_btnOpenLex_Click(object sender, RoutedEventArgs e)
        {
            App.Msn.NotifyColleagues("OpenBrowserViewLexExecute");
        }
    }
}
