/*
 * Code-behind for a dialog that asks for a subcategory. The input field gets focus at
 * construction, and OK closes the window with a true result.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;

namespace Fatturo.View.Windows.SubCategory
{
    /// <summary>
    /// Logica di interazione per CSubCategoryGestWindow.xaml
    /// </summary>
    public partial class CSubCategoryGestWindow : Window
    {
        public CSubCategoryGestWindow()
        {
            InitializeComponent();
            m_cVariation.Focus();
        }

        private void m_btnOk_Click(object sender, RoutedEventArgs e)
        {
            // OK is refused while the editor is empty, so a true result is only returned once a
            // value has been entered.
            if (m_cVariation.EditValue == null)
            {
                DXMessageBox.Show("Per proseguire è necessario inserire una sottocategoria");
                return;
            }
            DialogResult = true;
            Close();
        }
    }
}
