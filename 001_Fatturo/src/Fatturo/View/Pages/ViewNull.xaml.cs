using System.Windows;
using System.Windows.Controls;

namespace Fatturo.View.Pages
{
	/// <summary>
	/// Description for ViewNull.
	/// </summary>
	public partial class ViewNull : Page
	{
		/// <summary>
		/// Initializes a new instance of the ViewNull class.
		/// </summary>
		public ViewNull()
		{
			// Loads the empty grid markup defined for this page.
			InitializeComponent();
		}
	}
}
