/*
 * Backs a WPF window for editing invoice rows in a DataGrid. The constructor sets whether rows can
 * be added, Enter moves focus onward, unloading commits the pending row edit, and loading fills
 * the "Measurements" resource from the context.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fatturo.Classes;

namespace Fatturo.View.Windows.InvoicesWindows
{
    /// <summary>
    /// Interaction logic for CreateInvoiceWindow.xaml
    /// </summary>
    public partial class CreateInvoiceWindow
    {
        #region "Constructor"
        #endregion

        public CreateInvoiceWindow(bool bCanUserAddRow = true)
        {
            InitializeComponent();
            // Passing false removes the grid's blank new-item row, so only existing rows can be
            // edited.
            this.dgInvoice.CanUserAddRows = bCanUserAddRow;
        }

        #region "Event Handler"
        #endregion

        private void dgInvoice_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            UIElement uie = e.OriginalSource as UIElement;
            if (e.Key == Key.Return && uie != null)
            {
                // Handling the key suppresses the grid's own Enter behaviour and sends focus to
                // the next element instead.
                e.Handled = true;
                uie.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// Commits the row still in edit so its values aren't lost when the grid unloads.
        /// </summary>
        private void DgInvoice_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ((DataGrid) sender).CommitEdit(DataGridEditingUnit.Row, true);
        }
        
        /// <summary>
        /// Le unità di misura della colonna "Unità" delle righe.
        /// </summary>
        private void CreateInvoiceWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Rebuilt on each load as a new list ordered by description.
            Resources["Measurements"] = new System.Collections.Generic.List<Models.Measurement>(App.Context.Measurements.OrderBy(m => m.Description));
        }
    }
}
