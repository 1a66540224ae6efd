using DevExpress.Xpf.Core;

namespace Fatturo.View.Windows
{
    /// <summary>
    /// Logica di interazione per UpdateDownload.xaml (DataContext UpdateViewModel).
    /// </summary>
    public partial class UpdateDownload : DXWindow
    {
        public UpdateDownload()
        {
            InitializeComponent();
        }
    }
}
