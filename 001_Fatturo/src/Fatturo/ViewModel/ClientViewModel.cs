/*
 * Backs the client screen. It holds the loaded client list, the selected client with that client's
 * quotes and invoices, and each user action as a lazily created RelayCommand whose can-execute
 * method gates it. Every read and write goes through the shared App.Context, so each SaveChanges
 * here commits any pending change tracked by that context, not only those made on this screen.
 * Setting Selection reloads QuotesList and InvoiceList, and commands that add or delete quotes and
 * invoices call UpdateList afterwards. Other views are requested by sending message names through
 * App.Msn.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Fatturo.Models;
using DevExpress.Xpf.Core;
using System.Collections.ObjectModel;

namespace Fatturo.ViewModel
{
	/// <summary>
	/// Each property setter calls OnPropertyChanged, inherited from BaseClass, so that bound views
	/// refresh.
	/// </summary>
	public class ClientViewModel : BaseClass
	{
		#region private members

		/// <summary>
		/// Backing field of Selection; it is the client every client command acts on.
		/// </summary>
		private Client _selectedClient;

        /// <summary>
        /// Assigning the instance already held does nothing. A new value reloads both document
        /// lists before Selection's own change is raised, so bindings reading the lists see the new
        /// client's documents. Assigning null leaves the lists as they were, because UpdateList
        /// returns early.
        /// </summary>
        public Client Selection
        {
            get
            {
                return _selectedClient;
            }
            set
            {
                if (value == _selectedClient) return;
                _selectedClient = value;
                UpdateList();
                OnPropertyChanged("Selection");
            }
        }

        /// <summary>
        /// Builds fresh collections rather than editing the old ones, and each assignment raises
        /// its own change notification. Documents are matched through Client.IDOrgClient against
        /// the selected client's ID, because a quote keeps its own client record made by
        /// InvClient.FromClient. Both lists are ordered newest Date first.
        /// </summary>
        public void UpdateList()
        {
            if (Selection == null)
                return;

            QuotesList = new ObservableCollection<Quote>(App.Context.Quotes.Where(q => q.Client.IDOrgClient == Selection.ID)
                      .OrderByDescending(c => c.Date));

            InvoiceList = new ObservableCollection<Invoice>(App.Context.Invoices.Where(q => q.Client.IDOrgClient == Selection.ID)
                .OrderByDescending(c => c.Date));

        }

		/// <summary>
		/// Backing field of TextForClientSearch; null until the user first types.
		/// </summary>
		private string _TextForClientSearch;

		private ObservableCollection<Client> _Clients;
		
		/// <summary>
		/// Quote chosen in the quote list; DeleteQuoteCommand and CmdConvertToInvoiceCommand act on
		/// it, and their can-execute methods read it.
		/// </summary>
		private Quote m_cCurQuote;
		public Quote CurQuote
		{
			get { return m_cCurQuote; }
			set
			{
				m_cCurQuote = value;
				OnPropertyChanged("CurQuote");
			}
		}

        private ObservableCollection<Quote> m_cQuotesList;
        public ObservableCollection<Quote> QuotesList
        {
            get { return m_cQuotesList; }
            set { m_cQuotesList = value; OnPropertyChanged("QuotesList"); }
        }

		private ObservableCollection<Invoice> m_cInvoiceList;

		public ObservableCollection<Invoice> InvoiceList
		{
			get { return m_cInvoiceList; }
			set { m_cInvoiceList = value; OnPropertyChanged("InvoiceList"); }
		}

		/// <summary>
		/// Invoice chosen in the invoice list and the target of DeleteInvoiceCommand.
		/// </summary>
		private Invoice m_cCurInvoice;

	    public Invoice CurInvoice
	    {
			get { return m_cCurInvoice; }
			set { m_cCurInvoice = value; OnPropertyChanged("CurInvoice");}
	    }
		#endregion

		#region Commands

		/// <summary>
		/// Each field stays null until its command property is first read, then holds the single
		/// RelayCommand returned on every later read.
		/// </summary>
		ICommand _cmdSaveCommand;
		ICommand _cmdAddNewQuoteCommand;
		ICommand _cmdAddNewCommand;
		ICommand _cmdCalculateTaxCodeCommand;
		ICommand _cmdSaveNewCommand;
		ICommand _cmdDeleteClientCommand;
		ICommand _cmdDeleteInvoiceCommand;
		ICommand _cmdEditCustomerCommand;
		ICommand _cmdCloseCommand;
		ICommand _cmdSearchClientByParameters;
		private ICommand _SelNewInvcmd;
		private ICommand _SearchInvForClientcmd;
		private ICommand _SearchPAInvForClientcmd;
		private ICommand _cmdUnSaveCustomerInfoCommand;
		private ICommand _cmdGoBackCommand;
		private ICommand _cmdDeleteQuoteCommand;

		#endregion

		# region Constructors
		/// <summary>
		/// Starts with every client in the database, highest ID first; searching later replaces
		/// this collection.
		/// </summary>
		public ClientViewModel()
		{
			Clients = new ObservableCollection<Client>(App.Context.Clients.OrderByDescending(c => c.ID));
        }

        #endregion

        #region Properties
        public ObservableCollection<Client> Clients
		{
			get { return _Clients; }
			set
			{
				_Clients = value;
				OnPropertyChanged("Clients");
			}
		}
		/// <summary>
		/// A changed value runs the search at once, so typing filters Clients without invoking
		/// SearchClientByParametersCommand. Setting the same value does not search again.
		/// </summary>
		public string TextForClientSearch
		{
			get => _TextForClientSearch;
			set
			{
				if (value == _TextForClientSearch) return;
				_TextForClientSearch = value;
				OnPropertyChanged("TextForClientSearch");
				SearchClientByParameterExecute(TextForClientSearch);
			}
		}

		#endregion

		#region Command Save

		/// <summary>
		/// Enabled whenever the context tracks any change, wherever that change was made.
		/// </summary>
		private bool CanSaveExecute(object param)
		{
			return App.Context.ChangeTracker.HasChanges();
		}

		/// <summary>
		/// If saving fails, the error is shown and the changes stay tracked, so the user can
		/// correct them and save again.
		/// </summary>
		private void SaveExecute(object param)
		{
			try
			{
				App.Context.SaveChanges();
			}
            catch (Exception ex)
			{
				DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		public ICommand SaveCommand
		{
			get
			{
				return _cmdSaveCommand ?? (_cmdSaveCommand = new RelayCommand<Client>(SaveExecute, CanSaveExecute));
			}
		}
		#endregion

		#region Command AddNewQuote


		private bool CanAddNewQuoteExecute(object param)
		{
			return true;
        }

		/// <summary>
		/// The new quote is added to Quotes.Local, so it is tracked but not saved. Its insurance
		/// text is copied from the first locally loaded user; First throws when Users.Local is
		/// empty, and nothing in this method catches that.
		/// </summary>
		private void AddNewQuoteExecute(object param)
		{
			CurQuote = new Quote();
			CurQuote.Client = InvClient.FromClient(Selection);
			App.Context.Quotes.Local.Add(CurQuote);
            // The serial is numbered as on the quote page.
            CurQuote.QuoteSerial = QuoteViewModel.NewQuoteSerial();
			CurQuote.InfoInsurance = App.Context.Users.Local.First().InfoInsurance;
			// The quote view model is created on the main window only when missing, so that it
			// exists before it receives the new quote.
			if (App.m_cMainWnd.m_cQuoteVm == null)
			{
				App.m_cMainWnd.m_cQuoteVm = new QuoteViewModel();
			}
			
			// The selection must be set before the message, so the quote view opens on this quote.
			App.m_cMainWnd.m_cQuoteVm.Selection = CurQuote;
			App.Msn.NotifyColleagues("ViewInfoQuoteExecute");
            // The queries in UpdateList run against the database, so a quote that is only in Local
            // shows up in QuotesList once it has been saved.
            UpdateList();
		}

		public ICommand CmdAddNewQuote
		{
			get
			{
				return _cmdAddNewQuoteCommand ?? (_cmdAddNewQuoteCommand = new RelayCommand<Quote>(AddNewQuoteExecute, CanAddNewQuoteExecute));
			}
		}

		#endregion

		#region Command AddNew


		private bool CanAddNewExecute(object param)
		{
			return true;
		}
		/// <summary>
		/// The new client goes into the context right away and becomes Selection. Saving it or
		/// rolling it back is left to SaveNewExecute, CmdUnSaveCustomerInfoCommand or another save.
		/// </summary>
		private void AddNewExecute(object param)
		{
			Selection = new Client();
			App.Context.Clients.Add(Selection);

			App.Msn.NotifyColleagues("ViewCustomerInformation");
		}

		public ICommand AddNewCommand
		{
			get
			{
				return _cmdAddNewCommand ?? (_cmdAddNewCommand = new RelayCommand<Client>(AddNewExecute, CanAddNewExecute));
			}
		}

		#endregion

		#region Command Code Calculator

		/// <summary>
		/// All of these must be set: birth municipality, province, state, ISTAT code, birthday,
		/// name and surname. Any one empty or missing disables the command.
		/// </summary>
		public bool CanCalculateTaxCodeExecute(object param)
		{
			if (Selection == null) return false;
			if (string.IsNullOrEmpty(Selection.BirthCommon) || string.IsNullOrEmpty(Selection.BirthProvince) ||
			    string.IsNullOrEmpty(Selection.BirthState)) return false;
			if (!Selection.Birthday.HasValue || string.IsNullOrEmpty(Selection.Name) ||
			    string.IsNullOrEmpty(Selection.Surname) || string.IsNullOrEmpty(Selection.BirthIstatCode)) return false;
			return true;
		}

		/// <summary>
		/// The birthday is passed through ToShortDateString, so the date string follows the current
		/// culture's short date format.
		/// </summary>
		public void CalculateTaxCodeExecute(object param)
		{
			try
			{
				// A failure during calculation is shown and leaves TaxCode unchanged. Sex 0
				// maps to "F" and any other value to "M".
				Selection.TaxCode = App.txCode.CalculateTaxCode(Selection.Name, Selection.Surname,
					Selection.Birthday.HasValue ? Selection.Birthday.Value.ToShortDateString() : "01/01/1930", Selection.Sex == 0 ? "F" : "M", Selection.BirthIstatCode);
			}
			catch (Exception ex)
			{
				DXMessageBox.Show(ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		public ICommand CmdCalculateTaxCodeCommand
		{
			get
			{
				return _cmdCalculateTaxCodeCommand ?? (_cmdCalculateTaxCodeCommand = new RelayCommand<object>(CalculateTaxCodeExecute, CanCalculateTaxCodeExecute));
			}
		}

		#endregion

		#region Command SaveNew

		private bool CanSaveNewExecute(object param)
		{
			return true;
		}

		/// <summary>
		/// Validation runs in a fixed order: a selection must exist, CompanyName must not be the
		/// empty string, no duplicate may exist, and then the required fields are checked. The
		/// first problem found stops the save and shows a message.
		/// </summary>
		private void SaveNewExecute(object param)
		{
			try
			{
				if (Selection != null)
				{
					// Only an empty string is refused here; a null CompanyName passes this test.
					if (Selection.CompanyName != "")
					{
						bool found = false;
						// Scans every stored client. VAT and TaxCode match only when both values
						// are non-empty. The two company codes match when the selection's value is
						// non-empty and equal. For example, a selection with VAT "X" and a stored
						// client with VAT "X" set found, so nothing is saved.
						foreach (var item in App.Context.Clients)
						{
							if (!string.IsNullOrEmpty(Selection.VAT) && !string.IsNullOrEmpty(item.VAT) && Selection.VAT == item.VAT)
							{
								found = true;
							}
							if (!string.IsNullOrEmpty(Selection.TaxCode) && !string.IsNullOrEmpty(item.TaxCode) && Selection.TaxCode == item.TaxCode)
							{
								found = true;
							}
							if (!string.IsNullOrEmpty(Selection.CompanyVATNumber) && Selection.CompanyVATNumber == item.CompanyVATNumber)
							{
								found = true;
							}
							if (!string.IsNullOrEmpty(Selection.CompanyTaxCode) && Selection.CompanyTaxCode == item.CompanyTaxCode)
							{
								found = true;
							}
						}
						if (!found)
						{
							// Address, ZIP code, province and city are all required, together with
							// at least one of TaxCode and VAT (a company's CompanyTaxCode and CompanyVATNumber).
							if (string.IsNullOrEmpty(Selection.ZipCode) || string.IsNullOrEmpty(Selection.Address) || string.IsNullOrEmpty(Selection.Province) || string.IsNullOrEmpty(Selection.City) || (string.IsNullOrEmpty(Selection.TaxCode) && string.IsNullOrEmpty(Selection.VAT) && string.IsNullOrEmpty(Selection.CompanyTaxCode) && string.IsNullOrEmpty(Selection.CompanyVATNumber)))
							{
								DXMessageBox.Show("Inserire indirizzo, comune, provincia, CAP e partita IVA o codice fiscale", "Compilazione incompleta", MessageBoxButton.OK, MessageBoxImage.Error);
								return;
							}
								App.Context.Clients.Local.Add(Selection);
								// The list is reloaded after saving, so the new client appears in it.
								App.Context.SaveChanges();
								Clients = new ObservableCollection<Client>(App.Context.Clients.OrderByDescending(c => c.ID));
								// The add-client window is closed only after a successful save;
								// any earlier return or exception leaves it open.
								App.Msn.NotifyColleagues("ViewCloseAddClientWindowExecute");
						}

						else
						{
							DXMessageBox.Show("Il cliente inserito è già presente. La partita Iva inserita o il codice fiscale inserito coincide con uno già presente", "Cliente già esistente", MessageBoxButton.OK, MessageBoxImage.Information);
						}
					}
					else
					{
						// The exceptions thrown in this method are caught below and shown with
						// their message, as are errors from SaveChanges.
						throw new Exception("Impossibile salvare.\nMessaggio di errore, si è verificato un errore durante il salvataggio.");
					}
				}
				else
					throw new Exception("Non puoi salvare un cliente senza prima crearlo.");
			}
			catch (Exception ex)
			{
				DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		public ICommand SaveNewCommand
		{
			get
			{
				return _cmdSaveNewCommand ?? (_cmdSaveNewCommand = new RelayCommand<Client>(SaveNewExecute, CanSaveNewExecute));
			}
		}

		#endregion

		#region Command DeleteClient

		/// <summary>
		/// Disabled while the client has any invoice or any quote linked through its navigation
		/// collections.
		/// </summary>
		private bool CanDeleteClientExecute(object param)
		{
			if (Selection == null)
			{
				return false;
			}
			if (Selection.Invoices.Count() > 0)
			{
				return false;
			}
			if (Selection.Quotes.Count() > 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Deletion saves at once after confirmation, then reloads the whole list from the
		/// database. Invoices are checked again here because the command can also be run without
		/// the can-execute check.
		/// </summary>
		private void DeleteClientExecute(object param)
		{
			try
			{
				if (Selection != null)
				{
					if (Selection.Invoices.Count > 0)
					{
						DXMessageBox.Show("Impossibile eliminare un cliente a cui sono associate fatture", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Warning);
						return;
					}
					if (DXMessageBox.Show("Sicuro di voler eliminare il cliente selezionato?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					{
						App.Context.Clients.Remove(Selection);
						App.Context.SaveChanges();
						Clients = new ObservableCollection<Client>(App.Context.Clients.OrderByDescending(c => c.ID));

					}
					else
						DXMessageBox.Show("Il cliente non è stato eliminato", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Information);
				}
				else
					throw new Exception("Non puoi eliminare un cliente senza prima selezionarlo.");
			}
			catch (Exception ex)
			{
				DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		public ICommand DeleteClientCommand
		{
			get
			{
				return _cmdDeleteClientCommand ?? (_cmdDeleteClientCommand = new RelayCommand<Client>(DeleteClientExecute, CanDeleteClientExecute));
			}
		}

		#endregion

		#region Command DeleteInvoice
		private bool CanDeleteInvoiceExecute(object parameter)
		{
			if (CurInvoice == null)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Matching rows are loaded, removed and saved in one call. With no predicate, every row of
		/// the TEntity set is removed. Example: DeleteWhere&lt;Invoice&gt;(d =&gt; d.ID == 5)
		/// deletes only invoice 5.
		/// </summary>
		public void DeleteWhere<TEntity>(Expression<Func<TEntity, bool>> predicate = null)
			where TEntity : class
		{
			var dbSet = App.Context.Set<TEntity>();
			if (predicate != null)
			{
				var res = dbSet.Where(predicate).ToList();
				dbSet.RemoveRange(res);
			}
			else
			{
				dbSet.RemoveRange(dbSet);
			}
			App.Context.SaveChanges();
		}
		/// <summary>
		/// The steps run in order: pending changes are saved first, the invoice's lines are
		/// cleared, and the invoice row is deleted and saved. Then quotes in QuotesList that point
		/// to it are unlinked and saved again. CurInvoice is cleared only after DeleteWhere,
		/// because the predicate reads CurInvoice.ID when its query runs.
		/// </summary>
		private void DeleteInvoiceExecute(object parameter)
		{
			try
			{
				if (CurInvoice != null)
				{
					if (DXMessageBox.Show("Sicuro di voler eliminare la fattura selezionata?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					{
                        App.Context.SaveChanges();
                        CurInvoice.InvoiceLines.Clear();
                        DeleteWhere<Invoice>(d => d.ID == CurInvoice.ID);
                        // Only quotes of the selected client, as loaded in QuotesList, are
                        // unlinked; the check compares references.
                        foreach (var qu in QuotesList)
                        {
                            if (qu.RelInvoice == CurInvoice)
                            {
                                qu.RelInvoice = null;
                            }
                        }
                        App.Context.SaveChanges();
                        CurInvoice = null;
                        UpdateList();
                    }
				}
			}
			catch (Exception ex)
			{
				DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		public ICommand DeleteInvoiceCommand
		{
			get
			{
				return _cmdDeleteInvoiceCommand ?? (_cmdDeleteInvoiceCommand = new RelayCommand<Invoice>(DeleteInvoiceExecute, CanDeleteInvoiceExecute));
			}
		}

		#endregion

		#region Command EditCustomer

		public bool CanEditCustomerExecute(object param)
		{
			if (Selection == null) return false;
			return true;
		}

		private void EditCustomerExecute(object param)
		{
			App.Msn.NotifyColleagues("ViewCustomerInformation");
		}

		public ICommand CmdEditCustomerCommand
		{
			get
			{
				return _cmdEditCustomerCommand ?? (_cmdEditCustomerCommand = new RelayCommand<Client>(EditCustomerExecute, CanEditCustomerExecute));
			}
		}

		#endregion

		#region Command Close
		private bool CanCloseExecute(object parameter)
		{
			return true;
		}

		/// <summary>
		/// Clears the selection and closes the add-client window. Edits already made stay tracked
		/// in the context.
		/// </summary>
		private void CloseExecute(object parameter)
		{
			Selection = null;
			App.Msn.NotifyColleagues("ViewCloseAddClientWindowExecute");
		}

		public ICommand CloseCommand
		{
			get
			{
				return _cmdCloseCommand ?? (_cmdCloseCommand = new RelayCommand<Client>(CloseExecute, CanCloseExecute));
			}
		}
		#endregion

		#region Command Search

		bool CanSearchClientByParameters(object parameter)
		{
			return true;
		}

		/// <summary>
		/// A client matches when any of the seven listed fields, lowercased, contains the search
		/// text as typed. Null fields are skipped. A null search text keeps the current list.
		/// </summary>
		void SearchClientByParameterExecute(object parameter)
		{
			if (TextForClientSearch != null)
			{
				var searchQuery = App.Context.Clients.Where(c => (c.CompanyName != null && c.CompanyName.ToLower().Contains(TextForClientSearch)) || (c.VAT != null && c.VAT.ToLower().Contains(TextForClientSearch)) || (c.CompanyVATNumber != null && c.CompanyVATNumber.ToLower().Contains(TextForClientSearch)) || (c.City != null && c.City.ToLower().Contains(TextForClientSearch)) || (c.Address != null && c.Address.ToLower().Contains(TextForClientSearch)) || (c.TaxCode != null && c.TaxCode.ToLower().Contains(TextForClientSearch)) || (c.Reference != null && c.Reference.ToLower().Contains(TextForClientSearch)));
				Clients = new ObservableCollection<Client>(searchQuery);
			}
		}

		public ICommand SearchClientByParametersCommand
		{
			get
			{
				return _cmdSearchClientByParameters ?? (_cmdSearchClientByParameters = new RelayCommand<Client>(SearchClientByParameterExecute, CanSearchClientByParameters));
			}
		}

		#endregion

		#region Command SelNewInv

		private bool CanSelNewInv(object parameter)
		{
			if (Selection == null) return false;
			return true;
		}

		/// <summary>
		/// Saving and reloading run after NotifyColleagues returns, so anything its handlers added
		/// to the context by then is committed and listed.
		/// </summary>
		private void SelNewInvExecute(object parameter)
		{
			App.Msn.NotifyColleagues("VIEW_SELECT_NEW_INVOICE_TYPE_CLIENT_EXECUTE");
			App.Context.SaveChanges();
            UpdateList();
		}

		public ICommand SelNewInvCommand
		{
			get
			{
				return _SelNewInvcmd ?? (_SelNewInvcmd = new RelayCommand<Client>(SelNewInvExecute, CanSelNewInv));
			}
		}

		#endregion

		#region Command SearchInvoiceForClient

		private bool CanSearchInv(object parameter)
		{
			if (Selection == null) return false;
			return true;
		}
		/// <summary>
		/// Only sends the message; the selected client is read elsewhere.
		/// </summary>
		private void SearchInvExecute(object parameter)
		{
			App.Msn.NotifyColleagues("ViewSearchInvoiceExecute");
		}

		public ICommand SearchInvForClientCommand
		{
			get
			{
				return _SearchInvForClientcmd ?? (_SearchInvForClientcmd = new RelayCommand<Client>(SearchInvExecute, CanSearchInv));
			}
		}

		#endregion

		#region Command SearchPAInvoiceForClient

		private bool CanSearchPAInv(object parameter)
		{
			if (Selection == null) return false;
			return true;
		}

		/// <summary>
		/// Same as SearchInvExecute but requests the XML invoice search view.
		/// </summary>
		private void SearchPAInvExecute(object parameter)
		{
			App.Msn.NotifyColleagues("ViewSearchXMLInvoiceExecute");
		}

		public ICommand SearchPAInvForClientCommand
		{
			get
			{
				return _SearchPAInvForClientcmd ?? (_SearchPAInvForClientcmd = new RelayCommand<Client>(SearchPAInvExecute, CanSearchPAInv));
			}
		}

		#endregion

		#region Command SaveCustomerInformation

		/// <summary>
		/// Enabled only while the context tracks changes.
		/// </summary>
		public bool CanUnSaveCustomerInfoCommand(object param)
		{
			return App.Context.ChangeTracker.HasChanges();
		}

		/// <summary>
		/// Declining keeps all edits. Confirming discards them through the context's RollBack and
		/// returns to the client view.
		/// </summary>
		public void UnSaveCustomerInfoExecute(object param)
		{
			if (DXMessageBox.Show("Sei sicuro di voler annullare le modifiche effettuate?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				App.Context.RollBack();
				App.Msn.NotifyColleagues("ViewClientExecute");
			}
		}

		public ICommand CmdUnSaveCustomerInfoCommand
		{
			get
			{
				return _cmdUnSaveCustomerInfoCommand ?? (_cmdUnSaveCustomerInfoCommand = new RelayCommand<Client>(UnSaveCustomerInfoExecute, CanUnSaveCustomerInfoCommand));
			}
		}

		#endregion

		#region Command GoBack

		public bool CanGoBackExecute(object param)
		{
			return true;
		}

		/// <summary>
		/// Returns to the client view, neither saving nor discarding tracked changes.
		/// </summary>
		public void GoBackExecute(object param)
		{
			App.Msn.NotifyColleagues("ViewClientExecute");
		}

		public ICommand CmdGoBackCommand
		{
			get
			{
				return _cmdGoBackCommand ?? (_cmdGoBackCommand = new RelayCommand<Client>(GoBackExecute, CanGoBackExecute));
			}
		}

		#endregion

		#region Command DeleteQuote

		/// <summary>
		/// A quote can be deleted only when one is selected and it is not yet linked to an invoice.
		/// </summary>
		private bool CanDeleteQuoteExecute(object param)
		{
			if (CurQuote != null)
			{
				if (CurQuote.RelInvoice != null)
				{
					return false;
				}
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// The steps run in order: pending changes are saved, the quote's lines and client are
		/// cleared and saved, and then the row is deleted by ID. CurQuote is cleared only after
		/// DeleteWhere, because the predicate reads CurQuote.ID when its query runs.
		/// </summary>
		private void DeleteQuoteExecute(object param)
		{
			try
			{
				if (DXMessageBox.Show("Sicuro di voler eliminare il preventivo selezionato?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					App.Context.SaveChanges();
					CurQuote.QuoteLines.Clear();
					CurQuote.Client = null;
                    App.Context.SaveChanges();
					DeleteWhere<Quote>(d => d.ID == CurQuote.ID);
					CurQuote = null;
                    UpdateList();
                }
			}
			catch (Exception ex)
			{
				DXMessageBox.Show(ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		public ICommand DeleteQuoteCommand
		{
			get
			{
				return _cmdDeleteQuoteCommand ?? (_cmdDeleteQuoteCommand = new RelayCommand<Quote>(DeleteQuoteExecute, CanDeleteQuoteExecute));
			}
		}

		#endregion

		#region Command ConvertToInvoice

		private ICommand _cmdConvertToInvoiceCommand;

		/// <summary>
		/// Uses the same rule as deletion, so a quote already converted cannot be converted again.
		/// </summary>
		private bool CanConvertToInvoiceExecute(object param)
		{
			if (CurQuote != null)
			{
				if (CurQuote.RelInvoice != null)
				{
					return false;
				}
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// The selected quote is read elsewhere; after the message returns, changes are saved and
		/// the lists are reloaded, so the new invoice and the quote's link appear.
		/// </summary>
		private void ConvertToInvoiceExecute(object param)
		{
			try
			{
				App.Msn.NotifyColleagues("VIEW_SELECT_INVOICE_TYPE_EXECUTE");
				App.Context.SaveChanges();
                UpdateList();
			}
			catch (Exception ex)
			{
				DXMessageBox.Show(ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		public ICommand CmdConvertToInvoiceCommand
		{
			get
			{
				return _cmdConvertToInvoiceCommand ?? (_cmdConvertToInvoiceCommand = new RelayCommand<Quote>(ConvertToInvoiceExecute, CanConvertToInvoiceExecute));
			}
		}
		#endregion
	}
}
