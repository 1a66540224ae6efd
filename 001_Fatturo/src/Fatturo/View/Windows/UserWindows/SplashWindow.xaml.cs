using System.Windows;

namespace Fatturo.View.Windows.UserWindows
{
    /// <summary>
    /// Logica di interazione per SplashWindow.xaml: mostrata da App mentre si costruisce la finestra principale.
    /// </summary>
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {
            InitializeComponent();
        }
    }
}
