/*
 * Drives the invoice screens: listing and searching invoices, creating one with its next serial
 * number, editing, checking, saving, deleting, printing or exporting it, and adding a client on
 * the fly. Everything reads and writes the shared App.Context, which the constructor loads fully.
 * Searches then mostly filter its Local collections and replace the bound Invoices or Clients
 * collection with the result. Window opening, closing, printing and XML creation are requested by
 * sending named messages through App.Msn. Saving is split in two steps: CheckInvoiceData validates
 * Selection, then SaveNewExecute either adds it as a new invoice or commits pending edits. The
 * outcome is left in CheckInvoiceDataResult for the print and XML commands to read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Fatturo.Models;
using Fatturo.Utilities;
using Fatturo.ViewModel;

namespace Fatturo.ViewModel
{
    /// <summary>
    /// View model shared by the invoice list, the invoice editor and the client search and
    /// quick-add windows; Selection is the invoice every editing command works on, and IsPa picks
    /// which of the two invoice kinds all lists and numbering consider.
    /// </summary>
    public class InvoiceViewModel : BaseClass
    {
        #region Campi
        
        #region Attivazione comandi griglie
        /// <summary>
        /// Unlock state of the editor grids; UnlockInvoiceExecute keeps the lock button visible
        /// exactly when this flag is false.
        /// </summary>
        private bool _EnableGridsAfterUnlock;
        private Visibility _LockInvoiceButtonVisibility;
        #endregion
        #region Etichette intestazione
        private string _HoldingLabelContent;
        private string _InsuranceLabelContent;
        private Visibility _HoldingLabelVisibility;
        private Visibility _TypeInsuranceLabelVisibility;
        #endregion
        private InvoiceLine _SelectedLine;
        private Visibility _HoldingVisibility;
        private Visibility _InsuranceVisibility;
        private List<string> _DocumentTypeList;
        private List<VAT> _VatList;
        private Visibility _SaveButtonVisibility;
        private bool _IsToModify;
        private bool _AddClientGridEnabled;
        private bool _HeaderGridEnabled;
        /// <summary>
        /// Client being typed in the quick-add grid; while AddClientGridEnabled is true it is the
        /// same object as Selection.Client.
        /// </summary>
        private InvClient _ClientForInvoice;
        private Visibility _XMLButtonVisibility;

        #region Ricerca fattura per
        private string _TextForClientSearch;
        private Client _ClientForInvoiceSearch;
        private Client _Client;
        private ObservableCollection<Client> _Clients;
        /// <summary>
        /// Bounds of the custom period search; both start at today and are read only when
        /// SearchPeriodCommand runs.
        /// </summary>
        private DateTime _DateToForSearch;
        private DateTime _DateFromForSearch;
        private string _SerialForInvoiceSearch;
        #endregion
        private Visibility _PeriodGridVisibility;
        private bool _IsPa;
        private Invoice _selectedInvoice;
        private Invoice _Invoice;
        private ObservableCollection<Invoice> _Invoices;
        /// <summary>
        /// Kept apart from Clients so that narrowing Clients with the text search never changes the
        /// client combobox.
        /// </summary>
        private List<Fatturo.Models.Client> _ClientsForComboBox;
        /// <summary>
        /// Recreated on every CheckInvoiceData call and used there for the serial existence and
        /// serial/date order checks.
        /// </summary>
        private DataChecks dataChecks;
        /// <summary>
        /// Serial the invoice had when it was first saved in this session; in update mode the
        /// uniqueness check runs only when the serial has moved away from this value.
        /// </summary>
        public string OldSerialNumber;

        #region Variabili di validazione
        /// <summary>
        /// Scratch values written by the period search commands; no other member reads them.
        /// </summary>
        private int thisMonth;
        private int thisYear;
        private int daysInMonth;
        private int lastMonth;
        private int lastYear;

        /// <summary>
        /// Serial proposed by AddNewExecute, kept so that CheckInvoiceData can put it back after
        /// the user's serial or date is refused.
        /// </summary>
        private int _tmpIntSerial;
        /// <summary>
        /// Serial number temporaneo
        /// </summary>
        public int tmpIntSerial
        {
            get { return _tmpIntSerial; }
            set
            {
                if (_tmpIntSerial != value)
                {
                    _tmpIntSerial = value; 
                    OnPropertyChanged("tmpIntSerial");
                }
            }
        }

        private string _tmpSuffixStringSerial;
        /// <summary>
        /// Serial number suffix temporaneo
        /// </summary>
        public string tmpSuffixStringSerial
        {
            get { return _tmpSuffixStringSerial; }
            set
            {
                if (_tmpSuffixStringSerial != value)
                {
                    _tmpSuffixStringSerial = value; 
                    OnPropertyChanged("tmpSuffixStringSerial");
                }
            }
        }

        /// <summary>
        /// Outcome of the last validation and save; false after a failed check, a zero serial or a
        /// failed SaveChanges, and read by the print and XML commands right after they call
        /// SaveNewExecute.
        /// </summary>
        private bool CheckInvoiceDataResult;
        #endregion

        #region Commands
        /// <summary>
        /// Each command is created on first access by its property getter and then cached in its
        /// field, so bindings always get the same instance.
        /// </summary>
        private ICommand _cmdSaveCommand;
        private ICommand _cmdAddNewCommand;
        private ICommand _SelNewPAInvcmd;
        private ICommand _cmdSaveNewCommand;
        private ICommand _cmdSaveAndPrintCommand;
        private ICommand _cmdSaveAndCreateXMLCommand;
        private ICommand _cmdCloseCommand;
        private ICommand _cmdCloseRapidSearchClientCommand;
        private ICommand _cmdCloseRapidAddClientCommand;
        private ICommand _cmdCloseAddClientAfterSelectionCommand;
        private ICommand _cmdCancelCommand;
        private ICommand _cmdModifyCommand;
        private ICommand _cmdSearchAllPeriodsCommand;
        private ICommand _cmdSearchThisMonthCommand;
        private ICommand _cmdSearchLastMonthCommand;
        private ICommand _cmdSearchThisYearCommand;
        private ICommand _cmdSearchLastYearCommand;
        private ICommand _cmdSearchPeriodCommand;
        private ICommand _cmdSearchInvoiceByClient;
        private ICommand _cmdCloseInvoiceByClient;
        private ICommand _cmdClickDefinePeriod;
        private ICommand _cmdCancelDefinePeriod;
        private ICommand _cmdEnableSearchClientForInvoiceGrid;
        private ICommand _cmdEnableAddClientForInvoice;

        private ICommand _cmdSearchInvoiceBySerial;
        private ICommand _cmdOpenExistingInvoice;
        private ICommand _cmdSearchInvoiceByComboBox;

        private ICommand _cmdSearchClientByParameters;
        private ICommand _cmdSaveNewClientForInvoiceCommand;
        private ICommand _cmdOpenRapidAddClient;
        private ICommand _cmdUpdateCalculus;
        private ICommand _cmdRemoveInvoiceLine;
        private ICommand _cmdCheckInsurance;
        private ICommand _cmdCheckHolding;
        private ICommand _cmdUnlockInvoice;

        #endregion
        #endregion

        #region Costruttore
        /// <summary>
        /// Loads every invoice, client and VAT row into the context before building the lists,
        /// because most searches below filter only the already-loaded Local collections.
        /// </summary>
        public InvoiceViewModel()
        {
            //Caricamento db
            App.Context.Invoices.Load();
            App.Context.Clients.Load();
            App.Context.VATs.Load();

            // Fills Invoices with the kind selected by IsPa; IsPa is still false here, so the list
            // starts with non-PA invoices.
            FillInvoiceList();
            // A separate copy ordered by ID, so the text search can later replace it without
            // touching the context's Local collection.
            Clients = new ObservableCollection<Client>(App.Context.Clients.Local.OrderBy(c => c.ID));
            _ClientsForComboBox = new List<Client>(App.Context.Clients.Local.OrderBy(c => c.ID));
            // Queries VATs directly, ordered by Code, for the VAT choices of lines and expenses.
            _VatList = new List<VAT>(App.Context.VATs.OrderBy(v => v.Code));

            // Starts with the period grid hidden, both search dates on today, and the client
            // search grid active rather than the quick-add grid.
            PeriodGridVisibility = Visibility.Hidden;
            DateFromForSearch = DateTime.Today;
            DateToForSearch = DateTime.Today;

            HeaderGridEnabled = true;
            AddClientGridEnabled = false;
        }
        #endregion
        
        #region Metodi & Proprietà
        /// <summary>
        /// Current invoice for editing, deleting, printing and line changes; setting the same
        /// instance again raises no notification.
        /// </summary>
        public Invoice Selection
        {
            get { return _selectedInvoice; }
            set
            {
                if (value == _selectedInvoice)
                    return;

                _selectedInvoice = value;
                OnPropertyChanged("Selection");
            }
        }
            
        public Client NewClient
        {
            get { return _Client; }
            set
            {
                _Client = value;
                OnPropertyChanged("NewClient");
            }
        }
            
        /// <summary>
        /// Line picked in the lines grid; after the setter runs, the field always holds a line
        /// attached to the current Selection.
        /// </summary>
        public InvoiceLine SelectedLine
        {
            get { return _SelectedLine; }
            set 
            {
                _SelectedLine = value;
                OnPropertyChanged("SelectedLine");

                // A null value is swapped for a fresh line after the notification has been raised,
                // so the getter returns that new line and not null. A line without a unit of
                // measure gets "nr".
                if (_SelectedLine == null)
                {
                    _SelectedLine = new InvoiceLine();
                }
                _SelectedLine.Invoice = Selection;
                if (string.IsNullOrEmpty(_SelectedLine.UnitMeasure))
                {
                    _SelectedLine.UnitMeasure = "nr";
                }
            }
        }

        public ObservableCollection<Invoice> Invoices
        {
            get { return _Invoices; }
            set 
            { 
                _Invoices = value; 
                OnPropertyChanged("Invoices"); 
            }
        }

        /// <summary>
        /// Replaced by the client text search with a filtered copy, and by
        /// SaveNewClientForInvoiceExecute with the context's live Local collection.
        /// </summary>
        public ObservableCollection<Client> Clients //la mostro nella finestra di ricerca fattura
        {
            get { return _Clients; }
            set
            {
                _Clients = value;
                OnPropertyChanged("Clients");
            }
        }
            
        public List<Client> ClientsForComboBox //la uso per riempire la combobox per la funzione di ricerca fattura per cliente
        {
            get { return _ClientsForComboBox; }
            set
            {
                _ClientsForComboBox = value;
                OnPropertyChanged("ClientsForComboBox");
            }
        }

        public List<VAT> VatList
        {
            get { return _VatList; }
            set 
            { 
                _VatList = value;
                OnPropertyChanged("VatList");
            }
        }

        public List<string> DocumentTypeList
        {
            get { return _DocumentTypeList;}
            set 
            {
                _DocumentTypeList = value;
                OnPropertyChanged("DocumentTypeList");
            }
        }

        public Visibility PeriodGridVisibility
        {
            get { return _PeriodGridVisibility; }
            set
            {
                _PeriodGridVisibility = value;
                OnPropertyChanged("PeriodGridVisibility");
            }
        }
            
        /// <summary>
        /// The save button always takes the opposite state: Visible here hides it, while Hidden or
        /// Collapsed shows it.
        /// </summary>
        public Visibility XMLButtonVisibility
        {
            get { return _XMLButtonVisibility; }
            set
            {
                _XMLButtonVisibility = value;
                OnPropertyChanged("XMLButtonVisibility");

                if (XMLButtonVisibility == Visibility.Visible)
                {
                    SaveButtonVisibility = Visibility.Hidden;
                }
                else
                {
                    SaveButtonVisibility = Visibility.Visible;
                }
            }
        }
            
        public Visibility SaveButtonVisibility
        {
            get { return _SaveButtonVisibility; }
            set 
            { 
                _SaveButtonVisibility = value;
                OnPropertyChanged("SaveButtonVisibility");
            }
        }

        public Visibility InsuranceVisibility
        {
            get { return _InsuranceVisibility; }
            set 
            { 
                _InsuranceVisibility = value;
                OnPropertyChanged("InsuranceVisibility");
            }
        }
            
        public Visibility HoldingVisibility
        {
            get { return _HoldingVisibility; }
            set 
            { 
                _HoldingVisibility = value;
                OnPropertyChanged("HoldingVisibility");
            }
        }
            
        public Visibility TypeInsuranceLabelVisibility
        {
            get { return _TypeInsuranceLabelVisibility; }
            set 
            { 
                _TypeInsuranceLabelVisibility = value;
                OnPropertyChanged("TypeInsuranceLabelVisibility");
            }
        }

        public Visibility HoldingLabelVisibility
        {
            get { return _HoldingLabelVisibility; }
            set 
            { 
                _HoldingLabelVisibility = value;
                OnPropertyChanged("HoldingLabelVisibility");
            }
        }

        public Visibility LockInvoiceButtonVisibility
        {
            get { return _LockInvoiceButtonVisibility; }
            set 
            { 
                _LockInvoiceButtonVisibility = value;
                OnPropertyChanged("LockInvoiceButtonVisibility");
            }
        }
            
        public bool HeaderGridEnabled
        {
            get { return _HeaderGridEnabled; }
            set
            {
                _HeaderGridEnabled = value;
                OnPropertyChanged("HeaderGridEnabled");
            }
        }
            
        public bool AddClientGridEnabled
        {
            get { return _AddClientGridEnabled; }
            set 
            { 
                _AddClientGridEnabled = value;
                OnPropertyChanged("AddClientGridEnabled");

                // Any change replaces ClientForInvoice with an empty client. Enabling the grid
                // also gives it to the selected invoice, through the ClientForInvoice setter, to be
                // filled in; disabling it leaves the invoice's client as it is.
                if (value)
                    ClientForInvoice = InvClient.FromClient(new Client());
                else
                {
                    _ClientForInvoice = InvClient.FromClient(new Client());
                    OnPropertyChanged("ClientForInvoice");
                }
            }
        }
            
        public bool EnableGridsAfterUnlock
        {
            get { return _EnableGridsAfterUnlock; }
            set 
            { 
                _EnableGridsAfterUnlock = value;
                OnPropertyChanged("EnableGridsAfterUnlock");
            }
        }

        public string InsuranceLabelContent
        {
            get { return _InsuranceLabelContent; }
            set 
            {
                _InsuranceLabelContent = value;
                OnPropertyChanged("InsuranceLabelContent");
            }
        }
            
        public string HoldingLabelContent
        {
            get { return _HoldingLabelContent; }
            set 
            {
                _HoldingLabelContent = value;
                OnPropertyChanged("HoldingLabelContent");
            }
        }

        /// <summary>
        /// Every assignment, even of the same value, rebuilds Invoices, so the list always shows
        /// only invoices of the chosen kind.
        /// </summary>
        public bool IsPa
        {
            get { return _IsPa; }
            set
            {
                _IsPa = value;
                OnPropertyChanged("IsPa");

                FillInvoiceList();
            }
        }
            
        /// <summary>
        /// False while Selection is a new, never-saved invoice and true once it is stored;
        /// SaveNewExecute and CheckInvoiceData branch on it between insert and update.
        /// </summary>
        public bool IsToModify
        {
            get { return _IsToModify; }
            set 
            { 
                _IsToModify = value;
                OnPropertyChanged("IsToModify");
            }
        }

        #region Ricerca fattura per
        /// <summary>
        /// Picking a client in the combobox runs the invoice search at once; a null choice leaves
        /// the list as it is.
        /// </summary>
        public Client ClientForInvoiceSearch
        {
            get { return _ClientForInvoiceSearch; }
            set
            {
                _ClientForInvoiceSearch = value;
                OnPropertyChanged("ClientForInvoiceSearch");

                SearchInvoiceByComboBoxExecute(ClientForInvoiceSearch);
            }
        }
            
        /// <summary>
        /// Each change of the text reruns the client search, so the client list follows the typing.
        /// </summary>
        public string TextForClientSearch
        {
            get { return _TextForClientSearch; }
            set 
            {
                if (value == _TextForClientSearch)
                    return;

                _TextForClientSearch = value;
                OnPropertyChanged("TextForClientSearch");
                SearchClientByParameterExecute(TextForClientSearch);
            }
        }

        /// <summary>
        /// Each change reruns the serial search against the database; only an exact match of the
        /// whole serial is listed.
        /// </summary>
        public string SerialForInvoiceSearch
        {
            get { return _SerialForInvoiceSearch; }
            set 
            { 
                if (value == _SerialForInvoiceSearch)
                    return;

                _SerialForInvoiceSearch = value;
                OnPropertyChanged("SerialForInvoiceSearch");

                SearchInvoiceBySerialExecute(SerialForInvoiceSearch);
            }
        }
            
        /// <summary>
        /// Changing either date starts no search; the range is applied only by SearchPeriodCommand.
        /// </summary>
        public DateTime DateFromForSearch
        {
            get { return _DateFromForSearch; }
            set
            {
                if (value == _DateFromForSearch)
                    return;

                _DateFromForSearch = value;
                OnPropertyChanged("DateFromForSearch");
            }
        }
            
        public DateTime DateToForSearch
        {
            get { return _DateToForSearch; }
            set
            {
                if (value == _DateToForSearch)
                    return;

                _DateToForSearch = value;
                OnPropertyChanged("DateToForSearch");
            }
        }

        #endregion

        /// <summary>
        /// Setting it also moves the client onto Selection when there is one, so edits in the
        /// quick-add grid go straight into the invoice.
        /// </summary>
        public InvClient ClientForInvoice
        {
            get { return _ClientForInvoice; }
            set 
            { 
                _ClientForInvoice = value;
                OnPropertyChanged("ClientForInvoice");

                if (Selection != null)
                {
                    Selection.Client = ClientForInvoice;
                }
            }
        }
        #endregion

        #region Comandi ed Azioni
        /// <summary>
        /// Si occupa di tenere aggiornato l'ObservableCollection della mia ListView della finestra di ricerca fattura
        /// </summary>
        private void FillInvoiceList()
        {
            try
            {
                // Ordered by year, newest first, then by serial within each year; for example,
                // invoices 2 and 1 of one year and 7 of the year before are listed as 1, 2, 7.
                Invoices = new ObservableCollection<Invoice>(App.Context.Invoices.Local.Where(i => i.IsPAInvoice == IsPa).OrderByDescending(c => c.Date.Value.Year).ThenBy(c => c.IntInvoiceSerial));
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #region Salvataggio
        /// <summary>
        /// Verifica se ci sono modifiche da salvare
        /// </summary>
        private bool CanSaveExecute(object param)
        {
            // Looks at the whole context and not only Selection, so any pending change to any
            // tracked entity enables saving.
            if (App.Context.ChangeTracker.HasChanges())
                return true;
            return false;
        }
            
        /// <summary>
        /// Salva le modifiche sul db
        /// </summary>
        private void SaveExecute(object param)
        {
            try
            {
                // A failed save is reported, and CheckInvoiceDataResult tells the print and XML
                // paths to stop. Pending changes stay in the context and are sent again on the
                // next SaveChanges.
                App.Context.SaveChanges();
            }
            catch (Exception ex)
            {
                CheckInvoiceDataResult = false;
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati." 
                    + "\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        /// <summary>
        /// Enabled only while CanSaveExecute finds pending changes; the command's type argument
        /// plays no part in what it saves.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (_cmdSaveCommand == null)
                    _cmdSaveCommand = new RelayCommand<Invoice>(SaveExecute, CanSaveExecute);

                return _cmdSaveCommand;
            }
        }
            
        #region AddNew
        /// <summary>
        /// Parte sempre se si clicca su "Nuova fattura"
        /// </summary>
        private bool CanAddNewExecute(object param)
        {
            return true;
        }
            
        /// <summary>
        /// È il metodo che, in pratica, genera la nuova fattura e ne inserisce il numero
        /// </summary>
        private void AddNewExecute(object param)
        {
            // Starts from a blank invoice and gives it the next serial of the current year, with
            // the suffix when suffixes are in use.
            Selection = new Invoice();

            // The year tests run in the database on Date's year; with no invoice at all this year,
            // the new one is number 1 without suffix.
            if (App.Context.Invoices.Count(i => i.Date.Value.Year == DateTime.Now.Year) != 0)
            {
                // When at least one invoice of this year has a suffix, only invoices of the
                // current type (IsPa) are counted.
                if ((App.Context.Invoices.Count(i => i.Date.Value.Year == DateTime.Now.Year && !String.IsNullOrEmpty(i.SuffixStringInvoiceSerial)) != 0))
                {
                    //vedo quale è il numero di fattura (nello stesso anno, per un determinato tipo e con il suffisso, se c'è) massimo in assoluto
                    var serialsOfType = App.Context.Invoices.ToList().Where(invoice => (invoice.IsPAInvoice == IsPa) && (invoice.Date.Value.Year == DateTime.Now.Year)).Select(invoice => new { Serial = invoice.IntInvoiceSerial });
                    // Only invoices of the current kind and year count; when there is none, the
                    // numbering restarts at 1.
                    if (serialsOfType.Count() > 0) //se non è la prima fattura inserita nell'anno, uso il successivo
                    {
                        // For example, with this year's invoices of this kind numbered 3, 4 and 5,
                        // the last one with suffix "/A", the new invoice becomes 6 with suffix
                        // "/A".
                        Selection.IntInvoiceSerial = serialsOfType.Max(t => t.Serial) + 1;
                        // The suffix comes from the highest-numbered invoice of this type and year
                        // that has one; with none, the new invoice gets no suffix.
                        Invoice lastInvoiceWithSuffix = App.Context.Invoices.Where(i => (i.IsPAInvoice == IsPa) && (i.Date.Value.Year == DateTime.Now.Year) && i.SuffixStringInvoiceSerial != null && i.SuffixStringInvoiceSerial != "").OrderByDescending(i => i.IntInvoiceSerial).FirstOrDefault();
                        if (lastInvoiceWithSuffix != null)
                            Selection.SuffixStringInvoiceSerial = lastInvoiceWithSuffix.SuffixStringInvoiceSerial;
                    }
                    else //altrimenti resetto
                    {
                        // Reached when this year's invoices all belong to the other kind; the
                        // suffix is then left empty.
                        Selection.IntInvoiceSerial = 1;
                        Selection.SuffixStringInvoiceSerial = "";
                    }
                }
                else
                {
                    //vedo quale è il numero di fattura (nello stesso anno e per un determinato tipo, conta anche il suffisso, se c'è) massimo in assoluto
                    List<Invoice> invoicesOfType = App.Context.Invoices.Where(i => i.Date.Value.Year == DateTime.Now.Year && i.IsPAInvoice == IsPa).ToList();
                    // DefaultIfEmpty turns an empty list into a maximum of 0, so the first invoice
                    // of this kind in the year gets 1; with 5 and 7 already used it gets 8.
                    Selection.IntInvoiceSerial = invoicesOfType.Select(t => t.IntInvoiceSerial).DefaultIfEmpty().Max() + 1;
                    Selection.SuffixStringInvoiceSerial = "";
                }
            }
            else
            {
                Selection.IntInvoiceSerial = 1;
                Selection.SuffixStringInvoiceSerial = "";
            }
            // Snapshot of the proposed numbering, put back by CheckInvoiceData when the user's
            // serial or date is refused.
            tmpIntSerial = Selection.IntInvoiceSerial;
            tmpSuffixStringSerial = Selection.SuffixStringInvoiceSerial;
            
            // The same message is sent by ModifyExecute and OpenExistingInvoiceExecute; here
            // Selection is the new, unsaved invoice.
            App.Msn.NotifyColleagues("ViewOpenInvoiceWindowExecute");
        }
            
        public ICommand AddNewCommand
        {
            get
            {
                if (_cmdAddNewCommand == null)
                    _cmdAddNewCommand = new RelayCommand<Invoice>(param => AddNewExecute(param), param => CanAddNewExecute(param));

                return _cmdAddNewCommand;
            }
        }
        #endregion
            
        #region AddNewPA
        private bool CanSelNewPAInv(object parameter)
        {
            return true;
        }
            
        private void SelNewPAInvExecute(object parameter)
        {
            // Only sends the message for the PA invoice window; Selection and the serial are left
            // as they are.
            App.Msn.NotifyColleagues("ViewOpenNewPAInvoiceWindowExecute");
        }

        public ICommand AddNewPACommand
        {
            get
            {
                if (_SelNewPAInvcmd == null)
                    _SelNewPAInvcmd = new RelayCommand<Invoice>(param => SelNewPAInvExecute(param), param => CanSelNewPAInv(param));
                return _SelNewPAInvcmd;
            }
        }
        #endregion
            
        #region SaveNew
        private bool CanSaveNewExecute(object param)
        {
            return true;
        }

        /// <summary>
        /// Validates first, then inserts the invoice when IsToModify is false or commits the
        /// pending edits when it is true; every stopping case also leaves CheckInvoiceDataResult
        /// false, except a null Selection.
        /// </summary>
        private void SaveNewExecute(object param)
        {
            try
            {
                //check campi fattura
                CheckInvoiceDataResult = CheckInvoiceData();
                // A failed check has already shown its own message, and may have restored the
                // serial or reloaded the invoice.
                if (!CheckInvoiceDataResult)
                {
                    return;
                }

                // New invoice: it must exist and carry a non-zero serial before it is stored.
                if (!IsToModify)
                {
                    if (Selection != null)
                    {
                        if (Selection.IntInvoiceSerial != 0)
                        {
                            Selection.IsPAInvoice = IsPa;
                            // Adding to Local marks the invoice as Added in the context, so the
                            // next SaveChanges inserts it; the kind is set from IsPa first so it
                            // lands in the right list.
                            App.Context.Invoices.Local.Add(Selection);
                            Invoices.Add(Selection);
                            App.Context.SaveChanges();
                            // The list is rebuilt from a database query after the save, with the
                            // same ordering as FillInvoiceList.
                            Invoices = new ObservableCollection<Invoice>(App.Context.Invoices.Where(i => i.IsPAInvoice == IsPa).OrderByDescending(c => c.Date.Value.Year).ThenBy(c => c.IntInvoiceSerial));
                            // From here on the invoice counts as existing, so the next save of the
                            // same Selection takes the update branch.
                            IsToModify = true;
                            // Recorded only after the insert has succeeded, because SaveChanges
                            // throwing jumps to the catch and skips this line.
                            OldSerialNumber = Selection.InvoiceSerial;
                        }
                        else
                        {
                            CheckInvoiceDataResult = false;
                            DXMessageBox.Show("Impossibile salvare senza aver inserito un numero seriale.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        DXMessageBox.Show("Non puoi salvare una fattura senza prima crearla.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // Update: runs only when the context holds pending changes, and SaveExecute
                    // then commits all of them.
                    if (CanSaveExecute(Selection))
                    {
                        if (Selection.IntInvoiceSerial != 0)
                        {
                            if (App.Context.ChangeTracker.HasChanges())
                            {
                                SaveExecute(Selection);
                                Invoices = new ObservableCollection<Invoice>(App.Context.Invoices.Where(i => i.IsPAInvoice == IsPa).OrderByDescending(c => c.Date.Value.Year).ThenBy(c => c.IntInvoiceSerial));
                            }
                            else
                            {
                                DXMessageBox.Show("Nessuna modifica effettuata", "Salvataggio non eseguito", MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                        else
                        {
                            DXMessageBox.Show("Impossibile salvare senza aver inserito un numero seriale.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CheckInvoiceDataResult = false;
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SaveNewCommand
        {
            get
            {
                if (_cmdSaveNewCommand == null)
                    _cmdSaveNewCommand = new RelayCommand<object>(param => this.SaveNewExecute(param), param => this.CanSaveNewExecute(param));

                return _cmdSaveNewCommand;
            }
        }
        #endregion
            
        #region SaveAndPrint
        /// <summary>
        /// Printing is offered only for non-PA invoices; PA invoices use the XML command.
        /// </summary>
        private bool CanSaveAndPrint(object param)
        {
            if (!IsPa)
                return true;
            return false;
        }
            
        private void SaveAndPrintExecute(object param)
        {
            try
            {
                // A new invoice is always saved first, an existing one only when something
                // changed, so printing never uses unsaved data.
                if (!IsToModify || (IsToModify && App.Context.ChangeTracker.HasChanges()))
                {
                    SaveNewExecute(null);
                    // SaveNewExecute returns nothing, so the result of the last validation and save
                    // is read from CheckInvoiceDataResult to stop before printing.
                    if (!CheckInvoiceDataResult)
                    {
                        return;
                    }
                }
                                    
                // In demo mode the invoice has already been saved above; only the printing is
                // refused.
                if (App.demo)
                {
                    DXMessageBox.Show("Per proseguire con la stampa è necessario attivare il programma, puoi acquistare Fatturo contattando Nordvento Srl al seguente numero: 000/0000000.", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // Printing itself is done by whatever handles the PrintExecute message.
                App.Msn.NotifyColleagues("PrintExecute");
                // After each print the encrypted PrintCount setting is rewritten and the user
                // settings are persisted.
                Fatturo.Properties.Settings.Default.PrintCount = StringCipher.Encrypt("1", "PRINT_COUNT_PASSPHRASE_PLACEHOLDER");
                Fatturo.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SaveAndPrintCommand
        {
            get
            {
                if (_cmdSaveAndPrintCommand == null)
                    _cmdSaveAndPrintCommand = new RelayCommand<Invoice>(param => this.SaveAndPrintExecute(param), param => this.CanSaveAndPrint(param));
                return _cmdSaveAndPrintCommand;
            }
        }
        #endregion
            
        #region SaveAndCreateXML
        private bool CanSaveAndCreateXML(object param)
        {
            return true;
        }
            
        private void SaveAndCreateXMLExecute(object param)
        {
            try
            {
                // Unlike printing, the demo check comes first, so in demo mode nothing is saved
                // either.
                if (App.demo)
                {
                    DXMessageBox.Show("Per proseguire con la stampa è necessario attivare il programma, puoi acquistare Fatturo contattando Nordvento Srl al seguente numero: 000/0000000.", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                if (!IsToModify || (IsToModify && App.Context.ChangeTracker.HasChanges()))
                {
                    SaveNewExecute(null);
                    if (!CheckInvoiceDataResult)
                    {
                        return;
                    }
                }
                // Sent only after a successful save, or when an existing invoice has no pending
                // edits.
                App.Msn.NotifyColleagues("CreateXmlExecute");
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SaveAndCreateXMLCommand
        {
            get
            {
                if (_cmdSaveAndCreateXMLCommand == null)
                    _cmdSaveAndCreateXMLCommand = new RelayCommand<Invoice>(param => this.SaveAndCreateXMLExecute(param), param => this.CanSaveAndCreateXML(param));
                return _cmdSaveAndCreateXMLCommand;
            }
        }
        #endregion
            
        #region Close
        private bool CanCloseExecute(object parameter)
        {
            return true;
        }

        private void CloseExecute(object parameter)
        {
            // The close and open commands below only send their message; which window reacts is up
            // to the listeners of App.Msn.
            App.Msn.NotifyColleagues("ViewCloseCreateInvoiceWindowExecute");
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_cmdCloseCommand == null)
                    _cmdCloseCommand = new RelayCommand<Invoice>(param => this.CloseExecute(param), param => this.CanCloseExecute(param));
                return _cmdCloseCommand;
            }
        }
        #endregion
            
        #region CloseRapidSearchClient
        private bool CanCloseRapidSearchClientExecute(object parameter)
        {
            return true;
        }
            
        private void CloseRapidSearchClientExecute(object parameter)
        {
            App.Msn.NotifyColleagues("ViewCloseRapidSearchWindowExecute");
        }

        public ICommand CloseRapidSearchClientCommand
        {
            get
            {
                if (_cmdCloseRapidSearchClientCommand == null)
                    _cmdCloseRapidSearchClientCommand = new RelayCommand<Invoice>(param => this.CloseRapidSearchClientExecute(param), param => this.CanCloseRapidSearchClientExecute(param));
                return _cmdCloseRapidSearchClientCommand;
            }
        }
        #endregion
            
        #region CloseRapidAddClient
        private bool CanCloseRapidAddClientExecute(object parameter)
        {
            return true;
        }
            
        private void CloseRapidAddClientExecute(object parameter)
        {
            App.Msn.NotifyColleagues("ViewCloseRapidAddClientExecute");
        }

        public ICommand CloseRapidAddClientCommand
        {
            get
            {
                if (_cmdCloseRapidAddClientCommand == null)
                    _cmdCloseRapidAddClientCommand = new RelayCommand<Invoice>(param => this.CloseRapidAddClientExecute(param), param => this.CanCloseRapidAddClientExecute(param));
                return _cmdCloseRapidAddClientCommand;
            }
        }
        #endregion
            
        #region CloseRapidAddClientAfterSelection
        private bool CanCloseRapidAddClientAfterSelection(object parameter)
        {
            return true;
        }
            
        private void CloseRapidAddClientAfterSelectionExecute(object parameter)
        {
            App.Msn.NotifyColleagues("ViewCloseRapidAddClientAfterSelectionExecute");
        }
            
        public ICommand CloseRapidAddClientAfterSelectionCommand
        {
            get
            {
                if (_cmdCloseAddClientAfterSelectionCommand == null)
                    _cmdCloseAddClientAfterSelectionCommand = new RelayCommand<Invoice>(param => this.CloseRapidAddClientAfterSelectionExecute(param), param => this.CanCloseRapidAddClientAfterSelection(param));
                return _cmdCloseAddClientAfterSelectionCommand;
            }
        }
        #endregion
            
        #region Cancel
        private bool CanCancelExecute(object parameter)
        {
            // Deleting needs a selected invoice.
            if (Selection != null)
                return true;
            return false;
        }
            
        private void CancelExecute(object parameter)
        {
            try
            {
                if (Selection != null)
                {
                    // Nothing is deleted unless the user answers Yes.
                    if (DXMessageBox.Show("Sicuro di voler eliminare la fattura selezionata?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The line collection is emptied before the invoice is marked for removal,
                        // and both changes are committed by the same SaveChanges.
                        Selection.InvoiceLines.Clear();
                        App.Context.Invoices.Remove(Selection);
                        // Cleared before saving so bindings drop the deleted invoice; if
                        // SaveChanges then throws, the removal stays pending in the context.
                        Selection = null;
                        App.Context.SaveChanges();

                        // The list is rebuilt from Local, which no longer holds the removed
                        // invoice once SaveChanges has run.
                        FillInvoiceList();
                    }
                    else
                    {
                        DXMessageBox.Show("La fattura non è stata eliminata", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema." + Environment.NewLine + "Messaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cmdCancelCommand == null)
                    _cmdCancelCommand = new RelayCommand<Invoice>(param => this.CancelExecute(param), param => this.CanCancelExecute(param));
                return _cmdCancelCommand;
            }
        }
        #endregion
                
        #region Modify
        private bool CanModifyExecute(object parameter)
        {
            if (Selection != null)
                return true;
            return false;
        }
            
        private void ModifyExecute(object parameter)
        {
            try 
            {
                // Opens the editor on the current Selection; with no selection nothing is sent.
                if (_selectedInvoice != null)
                    App.Msn.NotifyColleagues("ViewOpenInvoiceWindowExecute");
            }
            catch (Exception ex)
            {   
                DXMessageBox.Show("Si è verificato un problema." + Environment.NewLine + "Messaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
            
        public ICommand ModifyCommand
        {
            get
            {
                if (_cmdModifyCommand == null)
                    _cmdModifyCommand = new RelayCommand<Invoice>(param => this.ModifyExecute(param), param => this.CanModifyExecute(param));
                return _cmdModifyCommand;
            }
        }
        #endregion
            
        #region SearchAllPeriods
        private bool CanSearchAllPeriodsCommand(object parameter)
        {
            return true;
        }

        private void SearchAllPeriodsCommandExecute(object parameter)
        {
            // Rebuilds the full list of the current kind from Local, ordered like FillInvoiceList,
            // undoing any earlier filter.
            Invoices = new ObservableCollection<Invoice>(App.Context.Invoices.Local.Where(i => i.IsPAInvoice == IsPa).OrderByDescending(c => c.Date.Value.Year).ThenBy(c => c.IntInvoiceSerial));
        }
            
        public ICommand SearchAllPeriodsCommand
        {
            get
            {
                if (_cmdSearchAllPeriodsCommand == null)
                    _cmdSearchAllPeriodsCommand = new RelayCommand<Invoice>(param => this.SearchAllPeriodsCommandExecute(param), param => this.CanSearchAllPeriodsCommand(param));
                return _cmdSearchAllPeriodsCommand;
            }
        }
        #endregion
            
        #region SearchThisMonth
        private bool CanSearchThisMonthCommand(object parameter)
        {
            return true;
        }

        private void SearchThisMonthCommandExecute(object parameter)
        {
            try
            {
                // The month searches filter Local on Date from the first day up to, but not
                // including, the day after the last day; unlike the full list they order only by
                // serial.
                thisMonth = DateTime.Now.Month;
                thisYear = DateTime.Now.Year;
                // The range runs from the 1st to the whole last day of the month. For example, a
                // February in a leap year gives 1 to 29 February.
                daysInMonth = DateTime.DaysInMonth(thisYear, thisMonth);

                DateTime dateFrom = new DateTime(thisYear, thisMonth, 1);
                DateTime dateTo = new DateTime(thisYear, thisMonth, daysInMonth);

                // Invoices with no Date are never matched, since a null Date fails both
                // comparisons.
                Invoices = new ObservableCollection<Invoice>(App.Context.Invoices.Local.Where(i => i.IsPAInvoice == IsPa && i.Date >= dateFrom && i.Date < dateTo.AddDays(1)).OrderBy(c => c.IntInvoiceSerial));
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema." + Environment.NewLine + "Messaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SearchThisMonthCommand
        {
            get
            {
                if (_cmdSearchThisMonthCommand == null)
                    _cmdSearchThisMonthCommand = new RelayCommand<Invoice>(param => this.SearchThisMonthCommandExecute(param), param => this.CanSearchThisMonthCommand(param));
                return _cmdSearchThisMonthCommand;
            }
        }
        #endregion
            
        #region SearchLastMonth
        private bool CanSearchLastMonthCommand(object parameter)
        {
            return true;
        }

        private void SearchLastMonthCommandExecute(object parameter)
        {
            try
            {
                // In January the month number drops to 0, so the previous month becomes December
                // of the previous year.
                lastMonth = DateTime.Now.Month - 1;
                thisYear = DateTime.Now.Year;
                if (lastMonth == 0)
                {
                    lastMonth = 12;
                    thisYear = DateTime.Now.Year - 1;
                }
                daysInMonth = DateTime.DaysInMonth(thisYear, lastMonth);

                DateTime dateFrom = new DateTime(thisYear, lastMonth, 1);
                DateTime dateTo = new DateTime(thisYear, lastMonth, daysInMonth);

                Invoices = new ObservableCollection<Invoice>(App.Context.Invoices.Local.Where(i => i.IsPAInvoice == IsPa && i.Date >= dateFrom && i.Date < dateTo.AddDays(1)).OrderBy(c => c.IntInvoiceSerial));
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema." + Environment.NewLine + "Messaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SearchLastMonthCommand
        {
            get
            {
                if (_cmdSearchLastMonthCommand == null)
                    _cmdSearchLastMonthCommand = new RelayCommand<Invoice>(param => this.SearchLastMonthCommandExecute(param), param => this.CanSearchLastMonthCommand(param));
                return _cmdSearchLastMonthCommand;
            }
        }
        #endregion
            
        #region SearchThisYear
        private bool CanSearchThisYearCommand(object parameter)
        {
            return true;
        }

        private void SearchThisYearCommandExecute(object parameter)
        {
            try
            {
                thisYear = DateTime.Now.Year;

                // The range ends with the whole of 31 December, as for the month searches.
                DateTime dateFrom = new DateTime(thisYear, 1, 1);
                DateTime dateTo = new DateTime(thisYear, 12, 31);

                // For example, an invoice dated 31 December at 15:00 still matches, since the
                // upper bound is midnight of 1 January.
                Invoices = new ObservableCollection<Invoice>(App.Context.Invoices.Local.Where(i => i.IsPAInvoice == IsPa && i.Date >= dateFrom && i.Date < dateTo.AddDays(1)).OrderBy(c => c.IntInvoiceSerial));
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema." + Environment.NewLine + "Messaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SearchThisYearCommand
        {
            get
            {
                if (_cmdSearchThisYearCommand == null)
                    _cmdSearchThisYearCommand = new RelayCommand<Invoice>(param => this.SearchThisYearCommandExecute(param), param => this.CanSearchThisYearCommand(param));
                return _cmdSearchThisYearCommand;
            }
        }
        #endregion
            
        #region SearchLastYear
        private bool CanSearchLastYearCommand(object parameter)
        {
            return true;
        }

        private void SearchLastYearCommandExecute(object parameter)
        {
            try
            {
                // Same range as the current-year search, moved back one year.
                lastYear = DateTime.Now.Year - 1;

                DateTime dateFrom = new DateTime(lastYear, 1, 1);
                DateTime dateTo = new DateTime(lastYear, 12, 31);

                Invoices = new ObservableCollection<Invoice>(App.Context.Invoices.Local.Where(i => i.IsPAInvoice == IsPa && i.Date >= dateFrom && i.Date < dateTo.AddDays(1)).OrderBy(c => c.IntInvoiceSerial));
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema." + Environment.NewLine + "Messaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SearchLastYearCommand
        {
            get
            {
                if (_cmdSearchLastYearCommand == null)
                    _cmdSearchLastYearCommand = new RelayCommand<Invoice>(param => this.SearchLastYearCommandExecute(param), param => this.CanSearchLastYearCommand(param));
                return _cmdSearchLastYearCommand;
            }
        }
        #endregion
            
        #region SearchPeriod            
        private bool CanSearchPeriodCommand(object parameter)
        {
            return true;
        }

        private void SearchPeriodCommandExecute(object parameter)
        {
            try
            {
                // DateFromForSearch is inclusive and the whole DateToForSearch day is included; a
                // start later than the end gives an empty list.
                Invoices = new ObservableCollection<Invoice>(App.Context.Invoices.Local.Where(i => i.IsPAInvoice == IsPa && i.Date >= DateFromForSearch
                    && i.Date < DateToForSearch.AddDays(1)).OrderBy(c => c.IntInvoiceSerial));
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema." + Environment.NewLine + "Messaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SearchPeriodCommand
        {
            get 
            {
                if (_cmdSearchPeriodCommand == null)
                    _cmdSearchPeriodCommand = new RelayCommand<Invoice>(param => this.SearchPeriodCommandExecute(param), param => this.CanSearchPeriodCommand(param));
                return _cmdSearchPeriodCommand;
            }
        }
        #endregion
            
        #region SearchInvoiceByClient
        private bool CanSearchInvoiceByClient(object parameter)
        {
            return true;
        }

        private void SearchInvoiceByClientExecute(object parameter)
        {
            try
            {
                // Opens the client-search window; the actual filtering happens when
                // ClientForInvoiceSearch is set.
                App.Msn.NotifyColleagues("ViewOpenSearchClientForInvoiceWindowExecute");
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema." + Environment.NewLine + "Messaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SearchInvoiceByClientCommand
        {
            get
            {
                if (_cmdSearchInvoiceByClient == null)
                    _cmdSearchInvoiceByClient = new RelayCommand<Client>(param => this.SearchInvoiceByClientExecute(param), param => this.CanSearchInvoiceByClient(param));
                return _cmdSearchInvoiceByClient;
            }
        }
        #endregion
            
        #region CloseInvoiceByClient
        private bool CanCloseInvoiceByClient(object parameter)
        {
            return true;
        }

        private void CloseInvoiceByClientExecute(object parameter)
        {
        }
            
        public ICommand CloseInvoiceByClientCommand
        {
            get 
            {
                if (_cmdCloseInvoiceByClient == null)
                    _cmdCloseInvoiceByClient = new RelayCommand<Invoice>(param => this.CloseInvoiceByClientExecute(param), param => this.CanCloseInvoiceByClient(param));
                return _cmdCloseInvoiceByClient;
            }
        }
        #endregion
            
        #region ClickDefinePeriod
        private bool CanClickDefinePeriod(object parameter)
        {
            return true;
        }
            
        private void ClickDefinePeriodExecute(object parameter)
        {
            // Shows the grid with the two date pickers; the search itself runs from
            // SearchPeriodCommand.
            PeriodGridVisibility = Visibility.Visible;
        }
            
        public ICommand ClickDefinePeriodCommand
        {
            get
            {
                if (_cmdClickDefinePeriod == null)
                    _cmdClickDefinePeriod = new RelayCommand<Invoice>(param => this.ClickDefinePeriodExecute(param), param => this.CanClickDefinePeriod(param));
                return _cmdClickDefinePeriod;
            }
        }
        #endregion
            
        #region CancelDefinePeriod
        private bool CanCancelDefinePeriod(object parameter)
        {
            return true;
        }
            
        private void CancelDefinePeriodExecute(object parameter)
        {
            PeriodGridVisibility = Visibility.Hidden;
        }
            
        public ICommand CancelDefinePeriodCommand
        {
            get
            {
                if (_cmdCancelDefinePeriod == null)
                    _cmdCancelDefinePeriod = new RelayCommand<Invoice>(param => this.CancelDefinePeriodExecute(param), param => this.CanCancelDefinePeriod(param));
                return _cmdCancelDefinePeriod;
            }
        }
        #endregion
            
        #region EnableSearchClientForInvoiceGrid
        private bool CanEnableSearchClientForInvoiceGrid(object parameter)
        {
            return true;
        }
            
        private void EnableSearchClientForInvoiceGridExecute(object parameter)
        {
            // Switches back to client search; setting AddClientGridEnabled to false also resets
            // ClientForInvoice to an empty client.
            HeaderGridEnabled = true;
            AddClientGridEnabled = false;
        }
            
        public ICommand EnableSearchClientForInvoiceGridCommand
        {
            get
            {
                if (_cmdEnableSearchClientForInvoiceGrid == null)
                    _cmdEnableSearchClientForInvoiceGrid = new RelayCommand<Invoice>(param => this.EnableSearchClientForInvoiceGridExecute(param), param => this.CanEnableSearchClientForInvoiceGrid(param));
                return _cmdEnableSearchClientForInvoiceGrid;
            }
        }
        #endregion
            
        #region EnableAddClientForInvoice
        private bool CanEnableAddClientForInvoice(object parameter)
        {
            return true;
        }
            
        private void EnableAddClientForInvoiceExecute(object parameter)
        {
            // Header grid off first, then the add grid on; the AddClientGridEnabled setter gives
            // Selection a new empty client to fill in.
            HeaderGridEnabled = false;
            AddClientGridEnabled = true;
        }
            
        public ICommand EnableAddClientForInvoiceCommand
        {
            get
            {
                if (_cmdEnableAddClientForInvoice == null)
                    _cmdEnableAddClientForInvoice = new RelayCommand<Invoice>(param => this.EnableAddClientForInvoiceExecute(param), param => this.CanEnableAddClientForInvoice(param));
                return _cmdEnableAddClientForInvoice;
            }
        }
        #endregion
            
        #region SearchInvoiceBySerial
        private bool CanSearchInvoiceBySerial(object parameter)
        {
            return true;
        }
            
        private void SearchInvoiceBySerialExecute(object parameter)
        {
            // Queries the database rather than Local, matching the full serial string of invoices
            // of the current kind.
            var resultList = from im in App.Context.Invoices
                             where im.IsPAInvoice == IsPa &&
                                   im.InvoiceSerial == SerialForInvoiceSearch
                             select im;

            //Result list da assegnare all'observable collection per visualizzarla nel datagrid
            Invoices = new ObservableCollection<Invoice>(resultList);
        }
            
        public ICommand SearchInvoiceBySerialCommand
        {
            get
            {
                if (_cmdSearchInvoiceBySerial == null)
                    _cmdSearchInvoiceBySerial = new RelayCommand<Invoice>(param => this.SearchInvoiceBySerialExecute(param), param => this.CanSearchInvoiceBySerial(param));
                return _cmdSearchInvoiceBySerial;
            }
        }
        #endregion
            
        #region OpenExistingInvoice
        private bool CanOpenExistingInvoice(object parameter)
        {
            if (Selection == null)
            {
                return false;
            }
            return true;
        }
            
        private void OpenExistingInvoiceExecute(object parameter)
        {
            App.Msn.NotifyColleagues("ViewOpenInvoiceWindowExecute");
        }

        public ICommand OpenExistingInvoiceCommand
        {
            get 
            {
                if (_cmdOpenExistingInvoice == null)
                    _cmdOpenExistingInvoice = new RelayCommand<Invoice>(param => this.OpenExistingInvoiceExecute(param), param => this.CanOpenExistingInvoice(param));
                return _cmdOpenExistingInvoice;
            }
        }
        #endregion
            
        #region SearchInvoiceByComboBox
        private bool CanSearchInvoiceByComboBox(object parameter)
        {
            return true;
        }
            
        private void SearchInvoiceByComboBoxExecute(object parameter)
        {
            // Receives the chosen Client from the ClientForInvoiceSearch setter or the command;
            // anything that is not a non-null Client is ignored or fails on the cast.
            if (parameter != null)
            {
                // Invoices are matched through IDOrgClient on their client record against the ID
                // of the chosen client; invoices without a client are skipped.
                var resultList = App.Context.Invoices.Local.Where(i => i.IsPAInvoice == IsPa && i.Client != null && i.Client.IDOrgClient == (parameter as Client).ID);
                Invoices = new ObservableCollection<Invoice>(resultList);
            }
        }
            
        public ICommand SearchInvoiceByComboBox
        {
            get
            {
                if (_cmdSearchInvoiceByComboBox == null)
                    _cmdSearchInvoiceByComboBox = new RelayCommand<Client>(param => this.SearchInvoiceByComboBoxExecute(param), param => this.CanSearchInvoiceByComboBox(param));
                return _cmdSearchInvoiceByComboBox;
            }
        }
        #endregion
            
        #region SearchClientByParameters
        private bool CanSearchClientByParameters(object parameter)
        {
            return true;
        }
            
        private void SearchClientByParameterExecute(object parameter)
        {
            if (parameter != null)
            {
                // Lower-casing both sides makes the match case-insensitive; an empty text matches
                // every client that has at least one of the six fields filled.
                string searchText = parameter.ToString().ToLower();
                // A client matches when any of company name, VAT, city, address, tax code or
                // reference contains the text; null fields are skipped.
                var resultList = App.Context.Clients.Local.
                    Where(c => (
                                (c.CompanyName != null && c.CompanyName.ToLower().Contains(searchText)) ||
                                ((c.VAT != null && c.VAT.ToLower().Contains(searchText)) ||
                                (c.City != null && c.City.ToLower().Contains(searchText)) ||
                                (c.Address != null && c.Address.ToLower().Contains(searchText)) ||
                                (c.TaxCode != null && c.TaxCode.ToLower().Contains(searchText)) ||
                                (c.Reference != null && c.Reference.ToLower().Contains(searchText)))
                                ));
                // The bound list becomes a filtered copy; the context's clients are not changed.
                Clients = new ObservableCollection<Client>(resultList);
            }
        }
            
        public ICommand SearchClientByParametersCommand
        {
            get
            {
                if (_cmdSearchClientByParameters == null)
                    _cmdSearchClientByParameters = new RelayCommand<Client>(param => this.SearchClientByParameterExecute(param), param => this.CanSearchClientByParameters(param));
                return _cmdSearchClientByParameters;
            }
        }
        #endregion
            
        #region SaveNewClientForInvoice
        private bool CanSaveNewClientForInvoice(object param)
        {
            return true; 
        }
            
        private void SaveNewClientForInvoiceExecute(object param)
        {
            try
            {
                // Order of checks: client present, company name present, no duplicate, address
                // data complete; only then is the client stored.
                if (ClientForInvoice != null)
                {
                    // A missing company name is refused here. The exceptions below exist only to
                    // reach the shared error message in the catch.
                    if (!String.IsNullOrEmpty(ClientForInvoice.CompanyName))
                    {
                        bool isExisting = false;
                        // Enumerating the DbSet queries the database; a client is a duplicate when
                        // its non-empty VAT or tax code equals another client's.
                        foreach (Client client in App.Context.Clients)
                        {
                            if (!String.IsNullOrEmpty(ClientForInvoice.VAT) && !String.IsNullOrEmpty(client.VAT) && ClientForInvoice.VAT == client.VAT)
                            {
                                isExisting = true;
                            }
                            if (!String.IsNullOrEmpty(ClientForInvoice.TaxCode) && !String.IsNullOrEmpty(client.TaxCode) && ClientForInvoice.TaxCode == client.TaxCode)
                            {
                                isExisting = true;
                            }
                        }
                        if (!isExisting)
                        {
                            // Zip code, address, province and city are all required, plus at least
                            // one of tax code and VAT.
                            if (String.IsNullOrEmpty(ClientForInvoice.ZipCode)
                                || String.IsNullOrEmpty(ClientForInvoice.Address)
                                || String.IsNullOrEmpty(ClientForInvoice.Province)
                                || String.IsNullOrEmpty(ClientForInvoice.City)
                                || (String.IsNullOrEmpty(ClientForInvoice.TaxCode) && String.IsNullOrEmpty(ClientForInvoice.VAT)))
                            {
                                DXMessageBox.Show("Inserire indirizzo, comune, provincia, CAP e partita IVA o codice fiscale", "Compilazione incompleta", MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }
                            // A Client is built from the invoice's InvClient and stored, so the
                            // invoice keeps its own InvClient object.
                            App.Context.Clients.Local.Add(Client.FromInvClient(ClientForInvoice));
                            App.Context.SaveChanges();
                            // From now on Clients is the live Local collection, so later additions
                            // show up without a new search.
                            Clients = App.Context.Clients.Local;
                            // Only the header grid is switched back on here; the message closes
                            // the quick-add window.
                            HeaderGridEnabled = true;
                            App.Msn.NotifyColleagues("ViewCloseRapidAddClientAfterSelectionExecute");
                        }
                        else
                        {
                            DXMessageBox.Show("Il cliente inserito è già presente", "Cliente già esistente", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                    else
                    { throw new Exception("Il campo 'Ragione sociale' è obbligatorio!"); }
                }
                else
                { throw new Exception("Non puoi salvare un cliente senza prima crearlo."); }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SaveNewClientForInvoiceCommand
        {
            get
            {
                if (_cmdSaveNewClientForInvoiceCommand == null)
                    _cmdSaveNewClientForInvoiceCommand = new RelayCommand<Client>(param => this.SaveNewClientForInvoiceExecute(param), param => this.CanSaveNewClientForInvoice(param));
                return _cmdSaveNewClientForInvoiceCommand;
            }
        }
        #endregion
            
        #region OpenRapidAddClient
        private bool CanOpenRapidAddClient(object parameter)
        {
            return true;
        }
            
        private void OpenRapidAddClientExecute(object parameter)
        {
            // Asks for the quick-add client window from within the invoice editor.
            App.Msn.NotifyColleagues("ViewRapidAddClientFromInvoiceWindowSelfExecute");
        }

        public ICommand OpenRapidAddClientCommand
        {
            get 
            {
                if (_cmdOpenRapidAddClient == null)
                    _cmdOpenRapidAddClient = new RelayCommand<Invoice>(param => this.OpenRapidAddClientExecute(param), param => this.CanOpenRapidAddClient(param));
                return _cmdOpenRapidAddClient;
            }
        }
        #endregion
            
        #region UpdateCalculus
        private bool CanUpdateCalculus(object parameter)
        {
            return true;
        }
            
        private void UpdateCalculusExecute(object parameter)
        {
        }

        public ICommand UpdateCalculusCommand
        {
            get 
            {
                if (_cmdUpdateCalculus == null)
                    _cmdUpdateCalculus = new RelayCommand<Invoice>(param => this.UpdateCalculusExecute(param), param => this.CanUpdateCalculus(param));
                return _cmdUpdateCalculus;
            }
        }
        #endregion
            
        #region CloseRemovingLine
        private bool CanRemoveInvoiceLine(object parameter)
        {
            return true;
        }
            
        private void RemoveInvoiceLineExecute(object parameter)
        {
            try
            {
                // Removes the line from Selection's lines, then asks listeners to refresh line
                // data; a missing Selection lands in the catch and its message is shown.
                if (SelectedLine != null)
                {
                    Selection.InvoiceLines.Remove(SelectedLine);
                    App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
                }
                else
                {
                    DXMessageBox.Show("Selezionare una riga da cancellare!", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
            
        public ICommand RemoveInvoiceLineCommand
        {
            get
            {
                if (_cmdRemoveInvoiceLine == null)
                    _cmdRemoveInvoiceLine = new RelayCommand<Invoice>(param => this.RemoveInvoiceLineExecute(param), param => this.CanRemoveInvoiceLine(param));
                return _cmdRemoveInvoiceLine;
            }
        }
        #endregion
        
        #region CheckInsurance
        private bool CanCheckInsurance(object parameter)
        {
            return true;
        }

        private void CheckInsuranceExecute(object parameter)
        {
            // Visibility.Visible is the enum default, so the first run hides the label; Hidden
            // becomes Visible and anything else becomes Hidden.
            if (TypeInsuranceLabelVisibility == Visibility.Hidden)
            {
                TypeInsuranceLabelVisibility = Visibility.Visible;
            }
            else
            {
                TypeInsuranceLabelVisibility = Visibility.Hidden;
            }
        }

        public ICommand CheckInsuranceCommand
        {
            get
            {
                if (_cmdCheckInsurance == null)
                    _cmdCheckInsurance = new RelayCommand<Invoice>(param => this.CheckInsuranceExecute(param), param => this.CanCheckInsurance(param));
                return _cmdCheckInsurance;
            }
        }
        #endregion
            
        #region CheckHolding
        private bool CanCheckHolding(object parameter)
        {
            return true;
        }
            
        private void CheckHoldingExecute(object parameter)
        {
            // Same toggle as the insurance label: Hidden becomes Visible and anything else becomes
            // Hidden.
            if (HoldingLabelVisibility == Visibility.Hidden)
            {
                HoldingLabelVisibility = Visibility.Visible;
            }
            else
            {
                HoldingLabelVisibility = Visibility.Hidden;
            }
        }
            
        public ICommand CheckHoldingCommand
        {
            get
            {
                if (_cmdCheckHolding == null)
                    _cmdCheckHolding = new RelayCommand<Invoice>(param => this.CheckHoldingExecute(param), param => this.CanCheckHolding(param));
                return _cmdCheckHolding;
            }
        }
        #endregion
            
        #region UnlockInvoice
        private bool CanUnlockInvoice(object parameter)
        {
            return true;
        }
            
        private void UnlockInvoiceExecute(object parameter)
        {
            // Toggles the unlock flag and shows the lock button only while the grids are locked.
            if (!EnableGridsAfterUnlock)
            {
                EnableGridsAfterUnlock = true;
                LockInvoiceButtonVisibility = Visibility.Hidden;
            }
            else
            {
                EnableGridsAfterUnlock = false;
                LockInvoiceButtonVisibility = Visibility.Visible;
            }
        }
            
        public ICommand UnlockInvoiceCommand
        {
            get
            {
                if (_cmdUnlockInvoice == null)
                    _cmdUnlockInvoice = new RelayCommand<Invoice>(param => this.UnlockInvoiceExecute(param), param => this.CanUnlockInvoice(param));
                return _cmdUnlockInvoice;
            }
        }
        #endregion
        #endregion

        #region Private Members
        /// <summary>
        /// Plain flag for the lines grid; its setter raises no change notification, so the view
        /// reads it only when it binds.
        /// </summary>
        private bool m_bUserCanAddRow = true;
        public bool UserCanAddRow
        {
            get { return m_bUserCanAddRow; }
            set { m_bUserCanAddRow = value; }
        }

        /// <summary>
        /// Validates Selection in order: VAT on every line, VAT on non-zero expenses, then serial
        /// and date against other invoices of the same kind. Each failure shows a message and
        /// returns false, and after a serial or date failure it also undoes the user's changes.
        /// </summary>
        private bool CheckInvoiceData()
        {
            //check linee fattura
            if (Selection != null && Selection.InvoiceLines.Count > 0)
            {
                foreach (InvoiceLine invoiceLine in Selection.InvoiceLines)
                {
                    // Stops at the first line without a VAT; with no lines, this check passes.
                    if (invoiceLine.VAT == null)
                    {
                        DXMessageBox.Show("Inserire l'IVA per ogni linea di fattura compilata.\nSe l'IVA è pari a zero scegliere uno tra i codici corrispondenti : Nessuna, N8, MIN, ecc.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
            }
            //check campo spese
            if (Selection != null && Selection.ExpensesAmount != 0 && Selection.VATOnExpenses == null)
            {
                // Reached when expenses are non-zero and have no VAT; zero expenses need none.
                DXMessageBox.Show("Inserire l'IVA relativa alla voce Spese.\nSe l'IVA è pari a zero scegliere uno tra i codici corrispondenti : Nessuna, N8, MIN, ecc.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            //check seriale-data
            dataChecks = new DataChecks();
            // New invoice: a zero serial skips every serial check here, and SaveNewExecute then
            // refuses it.
            if (!IsToModify) //nuova fattura
            {
                // The existence check runs first; the order checks follow only for a serial nobody
                // uses yet.
                if (Selection.IntInvoiceSerial != 0)
                {
                    // Uniqueness is judged by DataChecks on the full serial, the kind and the
                    // date.
                    if (dataChecks.CheckSerialExistence(Selection.InvoiceSerial, IsPa, Selection.Date) == true)
                    {
                        DXMessageBox.Show("Numero seriale già attribuito ad un'altra fattura.\nNon è possibile assegnarlo alla presente.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                        // Refused values are replaced by the serial and suffix that AddNewExecute
                        // proposed.
                        Selection.IntInvoiceSerial = tmpIntSerial;
                        Selection.SuffixStringInvoiceSerial = tmpSuffixStringSerial;
                        return false;
                    }
                    else
                    { 
                        //faccio un ulteriore controllo, verifico che il numero di fatture nell'anno della data che sto inserendo
                        //sia maggiore di zero. in caso affermativo verifico che non esistono fatture con numero seriale successivo e data
                        //precedente o numero seriale precedente e data successiva
                        int compareResult = dataChecks.CompareDate(Selection.IntInvoiceSerial, IsPa, Selection.Date);
                        // CompareDate returning 1 means a higher serial already carries an earlier
                        // date; the year count includes invoices of both kinds.
                        if (App.Context.Invoices.Count(inv => inv.Date.Value.Year == Selection.Date.Value.Year) > 0 && compareResult == 1)
                        {
                            DXMessageBox.Show("Non è possibile attribuire la data e il numero seriale indicati in questo documento per una corretta fatturazione.\nSono presenti fatture con numero seriale superiore a quello indicato ma con data antecedente a quella scelta.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                            Selection.IntInvoiceSerial = tmpIntSerial;
                            Selection.SuffixStringInvoiceSerial = tmpSuffixStringSerial;
                            // Besides the numbering, the date is reset to today, so the user must
                            // enter it again.
                            Selection.Date = DateTime.Today;
                            return false;
                        }
                        // CompareDate returning -1 means a lower serial already carries a later
                        // date; the year count again includes both kinds.
                        if (App.Context.Invoices.Count(inv => inv.Date.Value.Year == Selection.Date.Value.Year) > 0 && compareResult == -1)
                        {
                            DXMessageBox.Show("Non è possibile attribuire la data e il numero seriale indicati in questo documento per una corretta fatturazione.\nSono presenti fatture con numero seriale inferiore a quello indicato ma con data successiva a quella scelta.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                            Selection.IntInvoiceSerial = tmpIntSerial;
                            Selection.SuffixStringInvoiceSerial = tmpSuffixStringSerial;
                            Selection.Date = DateTime.Today;
                            return false;
                        }
                    }
                }
            }
            else //aggiornamento fattura
            {
                // Existing invoice: checked only when the context has pending changes.
                if (CanSaveExecute(Selection)) //se ci sono modifiche
                {
                    if (Selection.IntInvoiceSerial != 0)
                    {
                        // The order checks come first here, unlike the new-invoice branch.
                        int compareResult = dataChecks.CompareDate(Selection.IntInvoiceSerial, IsPa, Selection.Date); 
                        if (App.Context.Invoices.Count(inv => inv.Date.Value.Year == Selection.Date.Value.Year) > 0 && compareResult == 1)
                        {
                            DXMessageBox.Show("Non è possibile attribuire la data e il numero seriale indicati in questo documento per una corretta fatturazione.\nSono presenti fatture con numero seriale superiore a quello indicato ma con data antecedente a quella scelta.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                            // Reload replaces every tracked property of the invoice with the
                            // stored values, discarding all unsaved edits to it and not only the
                            // serial or date.
                            App.Context.Entry(Selection).Reload();
                            return false;
                        }
                        if (App.Context.Invoices.Count(inv => inv.Date.Value.Year == Selection.Date.Value.Year) > 0 && compareResult == -1)
                        {
                            DXMessageBox.Show("Non è possibile attribuire la data e il numero seriale indicati in questo documento per una corretta fatturazione.\nSono presenti fatture con numero seriale inferiore a quello indicato ma con data successiva a quella scelta.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                            App.Context.Entry(Selection).Reload();
                            return false;
                        }
                        // Uniqueness is checked only when a saved serial is known and the current
                        // serial differs from it, so an invoice saved again with its own serial is
                        // never reported as a duplicate of itself.
                        if (!string.IsNullOrEmpty(OldSerialNumber) && OldSerialNumber != Selection.InvoiceSerial && dataChecks.CheckSerialExistence(Selection.InvoiceSerial, IsPa, Selection.Date) == true)
                        {
                            DXMessageBox.Show("Numero seriale già attribuito ad un'altra fattura.\nNon è possibile assegnarlo alla presente.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                            App.Context.Entry(Selection).Reload();
                            return false;
                        }
                    }
                }
            }
            // Also reached when nothing is pending in update mode or the serial is zero;
            // SaveNewExecute deals with those cases.
            return true;
        }
        #endregion
    }
}
