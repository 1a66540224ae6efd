using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Fatturo.ViewModel;
using Fatturo.Models;


namespace Fatturo.View.Windows.ClientsWindows
{
	/// <summary>
	/// Interaction logic for RapidSearchClientWindow.xaml
	/// </summary>
	public partial class RapidSearchClientWindow : DXWindow
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RapidSearchClientWindow"/> class.
		/// </summary>
		public RapidSearchClientWindow()
		{
			// Loads the XAML layout; named controls such as ClientDataGrid are assigned only by
			// this call.
			InitializeComponent();
		}

		/// <summary>
		/// Conferma il cliente selezionato: chi ha aperto la finestra lo legge da ClientDataGrid.
		/// </summary>
		private void okButton_Click(object sender, RoutedEventArgs e)
		{
			if (ClientDataGrid.SelectedItem is Client)
			{
				DialogResult = true;
			}
		}
	}
}
