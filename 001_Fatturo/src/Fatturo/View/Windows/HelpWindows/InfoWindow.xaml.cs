using System.Diagnostics;
using System.Reflection;
using DevExpress.Xpf.Core;

namespace Fatturo.View.Windows.HelpWindows
{
    /// <summary>
    /// Logica di interazione per InfoWindow.xaml (DataContext MainWindowViewModel): nome, versione e
    /// intestatario della licenza.
    /// </summary>
    public partial class InfoWindow : DXWindow
    {
        public InfoWindow()
        {
            InitializeComponent();
            m_txtVersion.Text = "Versione " + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }
    }
}
