/*
 * Code-behind for a subcategory window whose only logic is closing with a true dialog result when
 * OK is pressed. Everything else comes from its markup.
 */
using System.Windows;
using System.Windows.Controls;
using Fatturo.Classes;
using Microsoft.Win32;
using File = System.IO.File;

namespace Fatturo.View.Windows.SubCategory
{
    /// <summary>
    /// Logica di interazione per CSubCategoryWindow.xaml
    /// </summary>
    public partial class CSubCategoryWindow : Window
    {
        public CSubCategoryWindow()
        {
            InitializeComponent();
        }
        private void m_btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
