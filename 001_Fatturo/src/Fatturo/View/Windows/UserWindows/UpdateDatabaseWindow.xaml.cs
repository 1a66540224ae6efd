using DevExpress.Xpf.Core;

namespace Fatturo.View.Windows.UserWindows
{
    /// <summary>
    /// Logica di interazione per UpdateDatabaseWindow.xaml (DataContext UserViewModel): importa
    /// l'archivio della versione precedente? Le tre risposte la chiudono.
    /// </summary>
    public partial class UpdateDatabaseWindow : DXWindow
    {
        public UpdateDatabaseWindow()
        {
            InitializeComponent();
        }
    }
}
