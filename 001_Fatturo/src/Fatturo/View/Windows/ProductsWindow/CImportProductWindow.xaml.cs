/*
 * Lets the user pick a product from a grid and highlights the search text inside the grid cells.
 * Each search edit walks all rows, forcing virtualized rows to be created, and rebuilds each text
 * cell's inlines so that matches get a coloured background. OK, double-click or Enter close the
 * window with a true dialog result.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Core;

namespace Fatturo.View.Windows.ProductsWindow
{
    /// <summary>
    /// Logica di interazione per CImportProductWindow.xaml
    /// </summary>
    public partial class CImportProductWindow : Window
    {
        /// <summary>
        /// Rebuilt from the current search text for each TextBlock that HighlightText handles.
        /// </summary>
        private Regex m_cRegex;

        public CImportProductWindow()
        {
            InitializeComponent();
            Loaded += (s, e) => m_csSearchTextBox.Focus();
        }
        private void m_btnOk_Click(object sender, RoutedEventArgs e)
        {
            // OK requires a selection, so a true result from this button comes with a selected
            // product.
            if (ProductDataGrid.SelectedItem == null)
            {
                DXMessageBox.Show("Per proseguire è necessario selezionare un prodotto");
                return;
            }
            DialogResult = true;
            Close();
        }

        private void ProductDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void m_csSearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Yields the row container of every item, including rows that virtualization has not
        /// created yet. With no ItemsSource it yields a single null, which callers must skip.
        /// </summary>
        public IEnumerable<DataGridRow> GetDataGridRows(DataGrid cGrid)
        {
            var itemsSource = cGrid.ItemsSource;
            if (null == itemsSource)
            {
                yield return null;
                yield break;
            }
            var index = -1;
            foreach (var item in cGrid.Items)
            {
                index++;
                var row = cGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (null != row)
                {
                    yield return row;
                    continue;
                }
                // An off-screen item has no container, so layout is refreshed and the item is
                // scrolled into view to make the grid generate its row. This moves the grid's
                // scroll position.
                cGrid.UpdateLayout();
                cGrid.ScrollIntoView(cGrid.Items[index]);
                row = (DataGridRow)cGrid.ItemContainerGenerator.ContainerFromIndex(index);
                yield return row;
            }
        }

        public void FindListViewItem(DataGrid cGrid)
        {
            foreach (DataGridRow row in GetDataGridRows(cGrid))
            {
                if (row != null)
                {
                    for (int i = 0; i < cGrid.Columns.Count; i++)
                    {
                        var obj = cGrid.Columns[i].GetCellContent(row) as TextBlock;
                        HighlightText(obj);
                    }
                }
            }
        }

        private void HighlightText(object itx)
        {
            if (itx != null)
            {
                if (itx is TextBlock)
                {
                    // Regex.Escape makes the search text match literally, so a dot in "1.5" is not
                    // a wildcard. The capturing group keeps the matches in Split's output.
                    m_cRegex = new Regex("(" + Regex.Escape(m_csSearchTextBox.Text) + ")", RegexOptions.IgnoreCase);
                    var block = itx as TextBlock;
                    // With an empty search the text is put back as one plain inline, which removes
                    // earlier highlights.
                    if (m_csSearchTextBox.Text.Length == 0)
                    {
                        string itxstr = block.Text;
                        block.Inlines.Clear();
                        block.Inlines.Add(itxstr);
                    }
                    else
                    {
                        // Example: searching "ab" in "xAbyab" splits into "x", "Ab", "y", "ab",
                        // "". The two matches become coloured Runs and the rest stays plain text.
                        String[] substrings = m_cRegex.Split(block.Text);
                        block.Inlines.Clear();
                        foreach (String item in substrings)
                        {
                            if (m_cRegex.Match(item).Success)
                            {
                                Run runx = new Run(item);
                                runx.Background = System.Windows.Media.Brushes.DarkSeaGreen;
                                block.Inlines.Add(runx);
                            }
                            else
                            {
                                block.Inlines.Add(item);
                            }
                        }
                    }
                }
                else
                {
                    // Any other visual is searched through its visual children, so TextBlocks
                    // nested inside it are highlighted too.
                    for (var i = 0; i < VisualTreeHelper.GetChildrenCount(itx as DependencyObject); i++)
                    {
                        this.HighlightText(VisualTreeHelper.GetChild(itx as DependencyObject, i));
                    }
                }
            }
        }

        private void ProductDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter selects the current cell's row before closing, and Handled stops the
                // grid's own Enter handling.
                ProductDataGrid.SelectedItem = ProductDataGrid.CurrentCell.Item;
                e.Handled = true;
                DialogResult = true;
                Close();
            }
        }

        private void M_csSearchTextBox_OnEditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Skips clearing an already empty box, since there is no highlight to add or remove.
            if(e.NewValue == null && string.IsNullOrEmpty(e.OldValue.ToString()))
                return;
            FindListViewItem(ProductDataGrid);
        }
    }
}
