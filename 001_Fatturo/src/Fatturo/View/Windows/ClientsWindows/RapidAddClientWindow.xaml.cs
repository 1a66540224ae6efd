using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Fatturo.ViewModel;


namespace Fatturo.View.Windows.ClientsWindows
{
	/// <summary>
	/// Interaction logic for RapidAddClientWindow.xaml
	/// </summary>
	public partial class RapidAddClientWindow : DXWindow
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RapidAddClientWindow"/> class.
		/// </summary>
		public RapidAddClientWindow()
		{
			// Loads the XAML layout; the search box and grid fields are null before this call.
			InitializeComponent();
		}
	}
}
