// Stand-in for DevExpress WPF (DevExpress.Xpf.Core), which no registry serves: plain WPF types with the
// members Fatturo uses. There are no themes here: the theme members only hold the name.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/ribbon", "DevExpress.Xpf.Ribbon")]

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// A plain WPF Window: unlike DevExpress's DXWindow, it has no themed frame.
    /// </summary>
    public class DXWindow : Window
    {
    }

    public class SimpleButton : Button
    {
    }

    public class ObservableCollectionCore<T> : ObservableCollection<T>
    {
    }

    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return MessageBox.Show(messageBoxText);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(messageBoxText, caption, button);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }
    }

    public static class ThemeManager
    {
        public static string ApplicationThemeName { get; set; }
    }

    public static class ApplicationThemeHelper
    {
        public static void UpdateApplicationThemeName()
        {
        }
    }
}
