using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using TaxCodeLibrary;
using Fatturo.ViewModel;
using Fatturo.Models;

namespace Fatturo.View.Pages.VatPages
{
	/// <summary>
	/// Description for VatPage.
	/// </summary>
	public partial class VatPage : Page
	{
		/// <summary>
		/// Initializes a new instance of the VatPage class.
		/// </summary>
		public VatPage()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which assigns m_cCode; this puts the cursor in the
			// code field when the page opens.
			m_cCode.Focus();
		}

		private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{

		}
	}
}
