/*
 * Highlights the search box text wherever it appears in the product grid's cells. When the search
 * editor's value changes, GetDataGridRows walks every item of ProductDataGrid and yields its row,
 * making rows appear first when they have no container yet. Each cell's TextBlock then has its
 * inlines rebuilt so that matching pieces get a green background.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Fatturo.View.Pages.ProductPage
{
    public partial class ProductManagerPage
    {
        /// <summary>
        /// Rebuilt on every HighlightText call from the current search box text, so it always
        /// matches what is typed now.
        /// </summary>
        private System.Text.RegularExpressions.Regex m_cRegex;

        public ProductManagerPage()
        {
            InitializeComponent();
            Loaded += (s, e) => m_csSearchTextBox.Focus();
        }

        public IEnumerable<DataGridRow> GetDataGridRows(DataGrid cGrid)
        {
            var itemsSource = cGrid.ItemsSource;
            // A grid with no ItemsSource yields no rows.
            if (null == itemsSource) yield break;
            // index counts positions in Items, the grid's sorted and filtered view, so it reaches
            // the same item as the loop.
            var index = 0;
            foreach (var item in cGrid.Items)
            {
                var row = cGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (null != row)
                {
                    yield return row;
                }
                else
                {
                    // Without a container, layout is forced and the item scrolled into view so the
                    // generator creates the row, which is then looked up by index.
                    cGrid.UpdateLayout();
                    cGrid.ScrollIntoView(cGrid.Items[index]);
                    row = cGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
                    yield return row;
                }
                index++;
            }
        }

        public void FindListViewItem(DataGrid cGrid)
        {
            foreach (DataGridRow t in GetDataGridRows(cGrid))
            {
                for (var i = 0; i < cGrid.Columns.Count; i++)
                {
                    // Cell content that is not a TextBlock becomes null here and HighlightText
                    // ignores it.
                    var txt = cGrid.Columns[i].GetCellContent(t) as TextBlock;
                    HighlightText(txt);
                }
            }
        }

        private void HighlightText(object itx)
        {
            if (null != itx)
            {
                if (itx is TextBlock)
                {
                    // Escape makes the search text literal, and the capture group makes Split keep
                    // the matches: searching "ab" in "xAbyab" gives "x", "Ab", "y", "ab", "".
                    m_cRegex = new System.Text.RegularExpressions.Regex($@"({System.Text.RegularExpressions.Regex.Escape(m_csSearchTextBox.Text)})", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    var text = (itx as TextBlock);
                    // An empty search puts back the plain text, removing earlier highlights.
                    if (m_csSearchTextBox.Text.Length == 0)
                    {
                        var itm = text.Text;
                        text.Inlines.Clear();
                        text.Inlines.Add(itm);
                        return;
                    }
                    var parts = m_cRegex.Split(text.Text);
                    text.Inlines.Clear();

                    foreach (var part in parts)
                        if (m_cRegex.Match(part).Success)
                        {
                            // Only the captured pieces match, because Split has removed every
                            // match from the other pieces.
                            var run = new Run(part);
                            run.Background = Brushes.DarkSeaGreen;
                            text.Inlines.Add(run);
                        }
                        else
                        {
                            text.Inlines.Add(part);
                        }
                    return;
                }
                // Any other element is searched through its visual children for TextBlocks.
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(itx as DependencyObject); i++)
                {
                    HighlightText(VisualTreeHelper.GetChild(itx as DependencyObject, i));
                }
            }
        }

        private void M_csSearchTextBox_OnEditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Going from an empty value to null changes nothing, so the grid is not scanned again.
            if (e.NewValue == null && string.IsNullOrEmpty(e.OldValue.ToString()))
            {
                return;
            }
            FindListViewItem(ProductDataGrid);
        }
    }
}
