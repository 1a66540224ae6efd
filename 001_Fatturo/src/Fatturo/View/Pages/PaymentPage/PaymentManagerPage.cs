/*
 * Code-behind for the payment manager page that only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using Fatturo.Classes;
namespace Fatturo.View.Pages.PaymentPage
{
    public partial class PaymentManagerPage : Page
    {
        #region Costruttori

        public PaymentManagerPage()
        {
            InitializeComponent();
        }

        #endregion Costruttori
    }
}
