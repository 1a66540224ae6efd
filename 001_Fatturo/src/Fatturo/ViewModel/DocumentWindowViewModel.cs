/*
 * View model for a window showing a printed document, offering PDF and Word conversion. Each
 * command only broadcasts a message through App.Msn and shows in a message box any exception
 * raised while that call runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Fatturo.Models;
using DevExpress.Xpf.Core;

namespace Fatturo.ViewModel
{
	public class DocumentWindowViewModel : BaseClass
	{
		ICommand _cmdConvertToPdf;
		ICommand _cmdConvertToWord;

		string _printedDocument = "";

		/// <summary>
		/// The printed document text is kept in _printedDocument.
		/// </summary>
		public DocumentWindowViewModel(string printedDocument)
		{
			_printedDocument = printedDocument;
		}

		/// <summary>
		/// Both conversion commands are always enabled.
		/// </summary>
		private bool CanConvertToPdf(object parameter)
		{
			return true;
		}

		private void ConvertToPdfExecute(object parameter)
		{
			try
			{
				//empty notify
				App.Msn.NotifyColleagues("ConvertPdfExecute");
			}
			catch (Exception ex)
			{
				DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		public ICommand ConvertToPdfCommand
		{
			get
			{
				return _cmdConvertToPdf ?? (_cmdConvertToPdf = new RelayCommand<Invoice>(ConvertToPdfExecute, CanConvertToPdf));
			}
		}

		private bool CanConvertToWord(object parameter)
		{
			return true;
		}

		private void ConvertToWordExecute(object parameter)
		{
			try
			{
				App.Msn.NotifyColleagues("ConvertWordExecute");
			}
			catch (Exception ex)
			{
				// Only the bare message is shown, with no caption or icon, unlike the PDF command.
				DXMessageBox.Show(ex.Message);
			}
		}

		public ICommand ConvertToWordCommand
		{
			get
			{
				return _cmdConvertToWord ?? (_cmdConvertToWord = new RelayCommand<Invoice>(ConvertToWordExecute, CanConvertToWord));
			}
		}
	}
}
