using Fatturo.Utilities;
using Fatturo.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Fatturo.View.Windows.InvoicesWindows.XMLCreation
{
    /// <summary>
    /// Interaction logic for AssociateLineWindow.xaml
    /// </summary>
    public partial class AssociateLineWindow : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Only loads the XAML; the lines offered for selection come from the markup's bindings.
        /// </summary>
        public AssociateLineWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every selected row is appended, not just the row clicked; the list is then refreshed,
        /// so a row cannot go in twice.
        /// </summary>
        private void InvoiceLineDataGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            XMLCreationViewModel vm = DataContext as XMLCreationViewModel;

            // Lines go into the invoice held by the view model set as this window's DataContext.
            foreach (DettaglioLinee invoiceLine in invoiceLineDataGrid.SelectedItemsList)
            {
                vm.invoice.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee.Add(invoiceLine);
            }
            vm.UpdateAvailableLines();
        }
    }
}
