/*
 * Handles committed row edits in the VAT grid, adding a complete row to the context's local VAT
 * set when no stored VAT has its code, then saving.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.ComponentModel;
using Fatturo.ViewModel;
using Fatturo.Models;


namespace Fatturo.View.Pages.VatPages
{
	/// <summary>
	/// Description for VatManagerPage.
	/// </summary>
	public partial class VatManagerPage : Page
	{
		/// <summary>
		/// Initializes a new instance of the VatManagerPage class.
		/// </summary>
		public VatManagerPage()
		{
			InitializeComponent();
		}

		private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
		{
			if (e.EditAction == DataGridEditAction.Commit)
			{
				VAT newItem = e.Row.DataContext as VAT;
				// Rows with an empty code or description, or a zero value, return without saving.
				if (String.IsNullOrEmpty(newItem.Code) || String.IsNullOrEmpty(newItem.Description) ||
				    newItem.Value == 0)
					return;
				// A code already stored is not added again.
				if (
					App.Context.VATs.Where(c => c.Code == newItem.Code).Count() == 0)
					App.Context.VATs.Local.Add(newItem);

				// Runs even when nothing was added, so edits to existing rows are saved too.
				App.Context.SaveChanges();
			}
		}
	}
}
