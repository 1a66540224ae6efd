using System.Windows;

namespace Fatturo.View.Windows.Category
{
    /// <summary>
    /// Logica di interazione per CCategoryWindow.xaml: elenco con aggiungi, modifica ed elimina.
    /// </summary>
    public partial class CCategoryWindow : Window
    {
        public CCategoryWindow()
        {
            InitializeComponent();
        }
    }
}
