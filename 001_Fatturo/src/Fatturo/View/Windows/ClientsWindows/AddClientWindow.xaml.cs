using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Fatturo.ViewModel;
using Fatturo.View.Pages;

namespace Fatturo.View.Windows.ClientsWindows
{
	/// <summary>
	/// Interaction logic for AddClientWindow.xaml
	/// </summary>
	public partial class AddClientWindow : DXWindow
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AddClientWindow"/> class.
		/// </summary>
		public AddClientWindow()
		{
			// Loads the XAML layout; the named text boxes and buttons stay null until this call
			// returns.
			InitializeComponent();
		}
	}
}
