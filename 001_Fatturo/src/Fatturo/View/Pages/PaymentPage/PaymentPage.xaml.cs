/*
 * Code-behind for the payment page that loads its XAML and focuses the description field.
 */
using System.Windows;
using System.Windows.Controls;
using Fatturo.Classes;

namespace Fatturo.View.Pages.PaymentPage
{
    /// <summary>
    /// Logica di interazione per PaymentPage.xaml
    /// </summary>
    public partial class PaymentPage : Page
    {
        #region Costruttori
        public PaymentPage()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, since the field is created by the XAML load.
            this.m_cDescription.Focus();
        }
        #endregion
    }
}
