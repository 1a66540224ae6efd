/*
 * Extends the WPF DataGrid so its current selection can be bound: on every selection change, the
 * grid writes its SelectedItems collection into the SelectedItemsList dependency property.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Fatturo.Utilities
{
    /// <summary>
    /// DataGrid exposing its selected items as a bindable list.
    /// </summary>
    public class DataGridExtension : DataGrid
    {
        public DataGridExtension()
        {
            this.SelectionChanged += CustomDataGrid_SelectionChanged;
        }

        private void CustomDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedItemsList = this.SelectedItems;
        }

        public IList SelectedItemsList { 
            get { 
                return (IList) this.GetValue(SelectedItemsListProperty); 
            }
            set {
                this.SetValue(SelectedItemsListProperty, value);
            }
        
        }

        /// <summary>
        /// Null until the first selection change. With plain metadata, a binding that should carry
        /// the selection to a view model must set its mode explicitly.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsListProperty =
            DependencyProperty.Register("SelectedItemsList", typeof(IList), typeof(DataGridExtension), new PropertyMetadata(null));
    }

}
