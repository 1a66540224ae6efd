// Stand-in for DevExpress WPF bars (DevExpress.Xpf.Bars), which no registry serves: a WPF ToolBar of
// WPF Buttons, so Content and Command work as usual.
using System.Windows.Controls;

namespace DevExpress.Xpf.Bars
{
    public class ToolBarControl : ToolBar
    {
    }

    public class BarButtonItem : Button
    {
    }
}
