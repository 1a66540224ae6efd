using System.Windows;

namespace Fatturo.View.Windows.UnitMeasure
{
    /// <summary>
    /// Logica di interazione per CUnitMeasureWindow.xaml: elenco con aggiungi, modifica ed elimina.
    /// </summary>
    public partial class CUnitMeasureWindow : Window
    {
        public CUnitMeasureWindow()
        {
            InitializeComponent();
        }
    }
}
