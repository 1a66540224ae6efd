using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using Fatturo.ViewModel;
using Fatturo.Models;
using TaxCodeLibrary;
using Fatturo.View.Windows.ClientsWindows;



namespace Fatturo.View.Pages.ProductPage
{
	/// <summary>
	/// Logica di interazione per ProductPage.xaml
	/// </summary>
	public partial class ProductPage : Page
	{
		/// <summary>
		/// Initializes a new instance of the ProductPage class.
		/// </summary>
		public ProductPage()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which assigns m_cDescription.
			m_cDescription.Focus();
		}

		private void ProductPage_OnUnloaded(object sender, RoutedEventArgs e)
		{
			ProductViewModel vm = this.DataContext as ProductViewModel;
			// ID 0 marks a product not yet stored; it is only tracked here, saved by a later
			// SaveChanges, and dropped if it has no description.
			if(vm.Selection.ID==0)
				if(!string.IsNullOrEmpty(vm.Selection.Description))
					App.Context.Products.Local.Add(vm.Selection);
		}
	}
}
