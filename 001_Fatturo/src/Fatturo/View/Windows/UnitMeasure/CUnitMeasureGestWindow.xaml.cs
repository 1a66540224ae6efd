using DevExpress.Xpf.Core;
using System.Windows;

namespace Fatturo.View.Windows.UnitMeasure
{
    /// <summary>
    /// Logica di interazione per CUnitMeasureGestWindow.xaml: chi la apre legge m_cVariation quando ShowDialog restituisce true.
    /// </summary>
    public partial class CUnitMeasureGestWindow : Window
    {
        public CUnitMeasureGestWindow()
        {
            InitializeComponent();
            m_cVariation.Focus();
        }

        private void m_btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (m_cVariation.EditValue == null)
            {
                DXMessageBox.Show("Per proseguire è necessario inserire un'unità di misura");
                return;
            }
            DialogResult = true;
            Close();
        }
    }
}
