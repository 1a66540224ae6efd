using DevExpress.Xpf.Core;

namespace Fatturo.View.Windows.UserWindows
{
    /// <summary>
    /// Logica di interazione per InsertSerialWindow.xaml (DataContext InsertSerialViewModel). Si chiude
    /// con il messaggio "ViewCloseInsertSerialWindowExecute", ascoltato da App.
    /// </summary>
    public partial class InsertSerialWindow : DXWindow
    {
        public InsertSerialWindow()
        {
            InitializeComponent();
        }
    }
}
