/*
 * Sets up the quote manager page and focuses its search box once loaded.
 */
using System.Windows.Controls;

namespace Fatturo.View.Pages.QuotePage
{
    public partial class QuoteManagerPage
    {
        public QuoteManagerPage()
        {
            InitializeComponent();
            Loaded += (s, e) => m_csSearchTextBox.Focus();
        }
    }
}
