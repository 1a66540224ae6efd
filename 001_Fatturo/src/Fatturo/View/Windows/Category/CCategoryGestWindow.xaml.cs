using DevExpress.Xpf.Core;
using System.Windows;

namespace Fatturo.View.Windows.Category
{
    /// <summary>
    /// Logica di interazione per CCategoryGestWindow.xaml: chi la apre legge m_cVariation quando ShowDialog restituisce true.
    /// </summary>
    public partial class CCategoryGestWindow : Window
    {
        public CCategoryGestWindow()
        {
            InitializeComponent();
            m_cVariation.Focus();
        }

        private void m_btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (m_cVariation.EditValue == null)
            {
                DXMessageBox.Show("Per proseguire è necessario inserire una categoria");
                return;
            }
            DialogResult = true;
            Close();
        }
    }
}
