/*
 * Code-behind for the invoice manager page that turns mouse gestures into view-model commands.
 * Releasing the left button over a period entry runs the command stored in that entry's Tag.
 * Double-clicking the invoices grid runs the DataContext's open-invoice command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fatturo.Classes;
using Fatturo.ViewModel;

namespace Fatturo.View.Pages.InvoicePages
{
    /// <summary>
    /// Logica di interazione per InvoiceManagerPage.xaml
    /// </summary>
    public partial class InvoiceManagerPage : Page
    {

        #region Costruttori
        public InvoiceManagerPage()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Eventi
        /// <summary>
        /// Ogni voce dei periodi porta nel Tag il comando di ricerca che esegue.
        /// </summary>
        private void SearchForPeriodList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // ContainerFromElement walks up from the clicked element, so clicks on inner text
            // still find the item. A click outside any item yields null and runs nothing.
            ListViewItem item = ItemsControl.ContainerFromElement(searchForPeriodList, e.OriginalSource as DependencyObject) as ListViewItem;
            ICommand command = item != null ? item.Tag as ICommand : null;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private void InvoicesDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Requires the DataContext to be an InvoiceViewModel.
            ICommand command = (DataContext as InvoiceViewModel).OpenExistingInvoiceCommand;
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
        #endregion
    }

}
