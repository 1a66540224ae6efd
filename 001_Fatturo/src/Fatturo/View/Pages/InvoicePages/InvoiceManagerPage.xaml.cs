using System.Windows;
using System.Windows.Controls;
using Fatturo.Classes;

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
            // Creates the named search, paging and period controls; use them only after this call.
            this.InitializeComponent();
        }
        #endregion
    }

}
