/*
 * Drives the quote screen. It loads quotes, products, VAT rates, measurements and payments from
 * the shared App.Context into observable collections, and it exposes the selected quote and quote
 * line. Each user action is a RelayCommand that is created on first read and cached; its
 * can-execute check depends on the selection or on pending changes in the context. Actions edit
 * tracked entities, call SaveChanges on that same context and then UpdateList, which rebuilds
 * every collection so bindings refresh. Other views are not opened here: the view model sends
 * named messages through App.Msn, and registered listeners react to them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Fatturo.Models;
using DevExpress.Xpf.Core;

namespace Fatturo.ViewModel
{
    public class QuoteViewModel : BaseClass
    {
        /// <summary>
        /// Selected line of the current quote. The delete-line and discount commands are enabled
        /// only while it is set.
        /// </summary>
        private QuoteLine m_cSelectedQuoteLine;
        private Quote m_cSelectedQuote;
        private String m_csSearch;
        private bool _isFocused;
        private ObservableCollection<Quote> m_cQuotes;
        private ObservableCollection<Product> m_cProducts;
        private ObservableCollection<VAT> m_cVats;
        private ObservableCollection<Payment> m_cPayments;
        private ObservableCollection<Measurement> m_cMeasurements;
        private string m_csHoldingLabelContent;
        private string m_csInsuranceLabelContent;
        /// <summary>
        /// These visibility fields start at Visibility.Visible, the enum's zero value, until
        /// something assigns them.
        /// </summary>
        private Visibility m_cHoldingLabelVisibility;
        private Visibility m_cTypeInsuranceLabelVisibility;
        private Visibility m_cHoldingVisibility;
        private Visibility m_cInsuranceVisibility;

        private ICommand _cmdAddNewCommand;
        private ICommand _cmdSaveCommand;
        private ICommand _cmdDeleteQuoteCommand;
        private ICommand _cmdCloseCommand;
        private ICommand _cmdSearchQuoteByParameters;
        private ICommand _cmdUnSaveQuoteInfoCommand;
        private ICommand _cmdGoBackCommand;
        private ICommand _cmdDeleteQuoteLineCommand;
        private ICommand _cmdImportProductCommand;
        private ICommand _cmdDiscountCommand;
        private ICommand _cmdEditQuoteCommand;
        private ICommand _cmdCheckHolding;
        private ICommand _cmdCheckInsurance;
        private ICommand _cmdPrintQuoteCommand;
        private ICommand _cmdConvertToInvoiceCommand;

        /// <summary>
        /// The label texts and visibilities below are plain bound properties. Each setter raises
        /// PropertyChanged unconditionally, even when the value is unchanged.
        /// </summary>
        public string InsuranceLabelContent
        {
            get { return m_csInsuranceLabelContent; }
            set
            {
                m_csInsuranceLabelContent = value;
                OnPropertyChanged("InsuranceLabelContent");
            }
        }

        public string HoldingLabelContent
        {
            get { return m_csHoldingLabelContent; }
            set
            {
                m_csHoldingLabelContent = value;
                OnPropertyChanged("HoldingLabelContent");
            }
        }

        public Visibility InsuranceVisibility
        {
            get { return m_cInsuranceVisibility; }
            set
            {
                m_cInsuranceVisibility = value;
                OnPropertyChanged("InsuranceVisibility");
            }
        }

        public Visibility HoldingVisibility
        {
            get { return m_cHoldingVisibility; }
            set
            {
                m_cHoldingVisibility = value;
                OnPropertyChanged("HoldingVisibility");
            }
        }

        public Visibility TypeInsuranceLabelVisibility
        {
            get { return m_cTypeInsuranceLabelVisibility; }
            set
            {
                m_cTypeInsuranceLabelVisibility = value;
                OnPropertyChanged("TypeInsuranceLabelVisibility");
            }
        }

        public Visibility HoldingLabelVisibility
        {
            get { return m_cHoldingLabelVisibility; }
            set
            {
                m_cHoldingLabelVisibility = value;
                OnPropertyChanged("HoldingLabelVisibility");
            }
        }

        /// <summary>
        /// Each list is read once and sorted. Quotes go by descending ID so the newest comes first;
        /// the other lists go by code or description.
        /// </summary>
        public QuoteViewModel()
        {
            Quotes = new ObservableCollection<Quote>(App.Context.Quotes.OrderByDescending(c=>c.ID));
            Products = new ObservableCollection<Product>(App.Context.Products.OrderBy(c => c.Code));
            Vats = new ObservableCollection<VAT>(App.Context.VATs.OrderBy(c => c.Code));
            Measurements = new ObservableCollection<Measurement>(App.Context.Measurements.OrderBy(c => c.Description));
            Payments = new ObservableCollection<Payment>(App.Context.Payments.OrderBy(c => c.Description));
        }

        /// <summary>
        /// Replaces all five collections with fresh queries instead of editing them in place, and
        /// each setter raises PropertyChanged so bound controls rebind. Any search filter applied
        /// to Quotes is lost by this reload.
        /// </summary>
        public void UpdateList()
        {
            Quotes = new ObservableCollection<Quote>(App.Context.Quotes.OrderByDescending(c => c.ID));
            Products = new ObservableCollection<Product>(App.Context.Products.OrderBy(c => c.Code));
            Vats = new ObservableCollection<VAT>(App.Context.VATs.OrderBy(c => c.Code));
            Measurements = new ObservableCollection<Measurement>(App.Context.Measurements.OrderBy(c => c.Description));
            Payments = new ObservableCollection<Payment>(App.Context.Payments.OrderBy(c => c.Description));
        }

        public QuoteLine SelectedQuoteLine
        {
            get{ return m_cSelectedQuoteLine; }
            set
            {
                m_cSelectedQuoteLine = value;
                OnPropertyChanged("SelectedQuoteLine");
            }
        }

        public Quote Selection
        {
            get { return m_cSelectedQuote; }
            set
            {
                // Assigning the same instance returns early, so re-selecting the current quote
                // raises no notification.
                if (value == m_cSelectedQuote) return;
                m_cSelectedQuote = value;
                OnPropertyChanged("Selection");
            }
        }

        public ObservableCollection<Quote> Quotes
        {
            get
            {
                return m_cQuotes;
            }
            set
            {
                m_cQuotes = value;
                OnPropertyChanged("Quotes");
            }
        }

        public ObservableCollection<Product> Products
        {
            get { return m_cProducts; }
            set
            {
                m_cProducts = value;
                OnPropertyChanged("Products");
            }
        }

        public ObservableCollection<VAT> Vats
        {
            get { return m_cVats; }
            set
            {
                m_cVats = value;
                OnPropertyChanged("Vats");
            }
        }

        public String Search
        {
            get { return m_csSearch; }
            set
            {
                if (value == m_csSearch)
                    return;
                m_csSearch = value;
                OnPropertyChanged("Search");
                // Every new text value re-queries the quotes immediately. The equality check above
                // stops identical values from running the query again.
                SearchQuoteByParameterExecute(m_csSearch);
            }
        }

        public bool IsTextBoxFocused
        {
            get
            {
                return _isFocused;
            }
            set
            {
                if (_isFocused == value)
                {
                    //Dirty hack: WPF does not refresh the IsFocused property if the value 
                    //has been changed in code, but has been set to the original value in UI
                    //so temporarily set it to opposite and revert it back
                    _isFocused = false;
                    OnPropertyChanged("IsTextBoxFocused");
                }
                _isFocused = value;
                OnPropertyChanged("IsTextBoxFocused");
            }
        }

        private bool CanAddNewExecute(object param)
        {
            return true;
        }

        /// <summary>
        /// Serial for a new quote: the stored quote count plus one, zero-padded to four digits, so
        /// with 41 stored quotes it becomes "0042". Counts of 9999 or more give wider serials;
        /// after deletions that serial can be in use, so the next free one is taken.
        /// </summary>
        public static string NewQuoteSerial()
        {
            // Serials come from a database query on App.Context.Quotes, so a quote that was added
            // to Local but not yet saved is not counted.
            List<string> cSerials = App.Context.Quotes.Select(q => q.QuoteSerial).ToList();
            int iSerial = cSerials.Count + 1;
            while (cSerials.Contains(String.Format("{0,4:D4}", iSerial))) iSerial++;
            return String.Format("{0,4:D4}", iSerial);
        }

        private void AddNewQuoteExecute(object param)
        {
            // Clearing first raises a notification for null before the new quote is assigned.
            if (Selection != null)
                Selection = null;

            Selection = new Quote();
            // Adding to Local makes the context track the quote as new, so the next SaveChanges
            // inserts it. It does not appear in Quotes until UpdateList runs.
            App.Context.Quotes.Local.Add(Selection);
            Selection.QuoteSerial = NewQuoteSerial();
            // Calls the main window's CheckMainUserInsuranceAndHolding, then asks listeners of
            // ViewInfoQuoteExecute to show the quote.
            App.m_cMainWnd.CheckMainUserInsuranceAndHolding();
            App.Msn.NotifyColleagues("ViewInfoQuoteExecute");
        }

        public ICommand CmdAddNewQuote
        {
            get
            {
                if (_cmdAddNewCommand == null)
                {
                    _cmdAddNewCommand = new RelayCommand<Product>(AddNewQuoteExecute, CanAddNewExecute);
                }
                return _cmdAddNewCommand;
            }
        }

        private bool CanSaveExecute(object param)
        {
            // Enabled only while Entity Framework's change tracker reports unsaved added, modified
            // or deleted entities.
            if (App.Context.ChangeTracker.HasChanges())
                return true;

            return false;
        }

        private void SaveExecute(object param)
        {
            try
            {
                // Lines with a total of zero or less are dropped before saving: a line with
                // TotalPrice 0 is removed, while one with 0.01 is kept. They are gathered first
                // because removing from QuoteLines inside its own foreach would invalidate the
                // enumerator.
                List<QuoteLine> lstQuotesToDelete = new List<QuoteLine>();
                foreach (QuoteLine quoteLine in Selection.QuoteLines)
                {
                    if(quoteLine.TotalPrice <= 0)
                        lstQuotesToDelete.Add(quoteLine);
                }

                foreach (QuoteLine quoteLine in lstQuotesToDelete)
                {
                    Selection.QuoteLines.Remove(quoteLine);
                }

                // SaveChanges writes every pending change in the shared context, not only this
                // quote's, and UpdateList then reloads all lists.
                App.Context.SaveChanges();
                UpdateList();
            }
            catch(Exception e)
            {
                // Any failure, including one from SaveChanges, is shown in a dialog and the lists
                // are not reloaded.
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\nMessaggio dell'errore: " + e.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
           
           
        }

        public ICommand SaveCommand
        {
            get
            {
                if (_cmdSaveCommand == null)
                {
                    _cmdSaveCommand = new RelayCommand<Product>(SaveExecute, CanSaveExecute);
                }
                return _cmdSaveCommand;
            }
        }

        private bool CanDeleteQuoteExecute(object param)
        {
            if (Selection != null)
            {
                // A quote linked to an invoice through RelInvoice cannot be deleted.
                // ConvertToInvoice uses the same rule.
                if (Selection.RelInvoice != null)
                    return false;

                return true;
            }
            return false;
        }

        private void DeleteQuoteExecute(object param)
        {
            try
            {
                if (Selection != null)
                {
                    // Nothing is saved or removed unless the user answers Yes.
                    if (DXMessageBox.Show("Sicuro di voler eliminare il preventivo selezionato?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // Pending edits are saved first, so if this save fails the delete stops
                        // before anything is removed.
                        App.Context.SaveChanges();
                        // The quote, its client record (when present) and all of its lines are
                        // marked for removal together and written by the next SaveChanges.
                        App.Context.Quotes.Remove(Selection);
                        if (Selection.Client != null)
                            App.Context.InvClients.Remove(Selection.Client);
                        App.Context.QuoteLines.RemoveRange(Selection.QuoteLines);
                        App.Context.SaveChanges();
                        Selection = null;
                        App.Context.SaveChanges();
                        UpdateList();
                    }
                }
                else
                {
                    // Without a selection the exception goes to the catch below, which shows this
                    // text as an error dialog.
                    throw new Exception("Non puoi eliminare un preventivo senza prima selezionarlo.");
                }
             }
            catch(Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand DeleteQuoteCommand
        {
            get
            {
                if (_cmdDeleteQuoteCommand == null)
                {
                    _cmdDeleteQuoteCommand = new RelayCommand<Quote>(DeleteQuoteExecute, CanDeleteQuoteExecute);
                }
                return _cmdDeleteQuoteCommand;
            }
        }

        private bool CanCloseExecute(object parameter)
        {
            return true;
        }

        private void CloseExecute(object parameter)
        {
            // Only the selection is cleared; pending changes stay tracked in the context.
            Selection = null;
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_cmdCloseCommand == null)
                {
                    _cmdCloseCommand = new RelayCommand<Quote>(CloseExecute, CanCloseExecute);
                }
                return _cmdCloseCommand;
            }
        }

        private bool CanSearchQuoteByParameters(Object parameter)
        {
            return true;
        }

        /// <summary>
        /// The lower-cased text is matched against lower-cased serial and description. A null
        /// search leaves the list unchanged, while an empty string lists every quote.
        /// </summary>
        private void SearchQuoteByParameterExecute(Object parameter)
        {
            if (Search != null)
            {
                // The query runs against App.Context.Quotes each time, so results reflect stored
                // data. They are not given the descending-ID ordering that UpdateList uses.
                var result = from c in App.Context.Quotes
                             where (c.QuoteSerial != null && c.QuoteSerial.ToLower().Contains(Search.ToLower())) ||
                                   (c.Description != null && c.Description.ToLower().Contains(Search.ToLower()))
                             select c;

                // Replacing Quotes raises PropertyChanged so bound lists rebind to the filtered
                // set.
                Quotes = new ObservableCollection<Quote>(result);
            }
        }

        public ICommand SearchQuoteByParametersCommand
        {
            get
            {
                if (_cmdSearchQuoteByParameters == null)
                {
                    _cmdSearchQuoteByParameters = new RelayCommand<Quote>(SearchQuoteByParameterExecute, CanSearchQuoteByParameters);
                }
                return _cmdSearchQuoteByParameters;
            }
        }

        public bool CanUnSaveQuoteInfoCommand(object param)
        {
            // Undo is offered only while the change tracker has pending changes.
            if (App.Context.ChangeTracker.HasChanges())
                return true;

            return false;
        }

        public void UnSaveQuoteInfoExecute(Object param)
        {
            if (DXMessageBox.Show("Sei sicuro di voler annullare le modifiche effettuate?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // After RollBack, listeners of ViewQuoteExecute are asked to show the quote list.
                App.Context.RollBack();
                App.Msn.NotifyColleagues("ViewQuoteExecute");
            }
        }

        public ICommand CmdUnSaveQuoteInfoCommand
        {
            get
            {
                if (_cmdUnSaveQuoteInfoCommand == null)
                {
                    _cmdUnSaveQuoteInfoCommand = new RelayCommand<Quote>(UnSaveQuoteInfoExecute, CanUnSaveQuoteInfoCommand);
                }
                return _cmdUnSaveQuoteInfoCommand;
            }
        }

        public bool CanGoBackExecute(Object param)
        {
            return true;
        }

        public void GoBackExecute(Object param)
        {
            try
            {
                // Going back saves first. If SaveChanges throws, the message is shown and
                // ViewQuoteExecute is not sent.
                App.Context.SaveChanges();
                UpdateList();
                App.Msn.NotifyColleagues("ViewQuoteExecute");
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\nMessaggio dell'errore: " + ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand CmdGoBackCommand
        {
            get
            {
                if (_cmdGoBackCommand == null)
                {
                    _cmdGoBackCommand = new RelayCommand<Quote>(GoBackExecute, CanGoBackExecute);
                }
                return _cmdGoBackCommand;
            }
        }

        /// <summary>
        /// Only a selected line is needed; the count check adds nothing.
        /// </summary>
        public bool CanDeleteQuoteLineExecute(Object param)
        {
            if (Selection != null && (Selection.QuoteLines.Count() > 0) && SelectedQuoteLine != null)
                return true;

            if(SelectedQuoteLine != null)
                return true;

            return false;
        }

        private void DeleteQuoteLineExecute(Object param)
        {
            if (SelectedQuoteLine == null)
            {
                // Reached only by direct calls, because the command is disabled while no line is
                // selected.
                DXMessageBox.Show("Seleziona prima la riga da eliminare");
                return;
            }

            if (DXMessageBox.Show("Sei sicuro di voler eliminare la riga selezionata?", "Fatturo", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The removal is saved at once, together with any other pending change in the
                // context. Listeners of UpdateQuoteLineInformationExecute are then told to
                // refresh.
                Selection.QuoteLines.Remove(SelectedQuoteLine);
                SelectedQuoteLine = null;
                App.Context.SaveChanges();
                UpdateList();
                App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute");
            }
        }

        public ICommand CmdDeleteQuoteLine
        {
            get
            {
                if(_cmdDeleteQuoteLineCommand == null)
                    _cmdDeleteQuoteLineCommand = new RelayCommand<Quote>(DeleteQuoteLineExecute, CanDeleteQuoteLineExecute);

                return _cmdDeleteQuoteLineCommand;
            }
        }

        public bool CanImportProductExecute(Object param)
        {
            if (Selection != null)
                return true;

            return false;
        }

        public void ImportProductExecute(Object param)
        {
            // Sends the import request first and the line-information refresh second, in that
            // order.
            App.Msn.NotifyColleagues("ViewImportProductExecute");
            App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute");    
        }

        public ICommand CmdImportProduct
        {
            get
            {
                if (_cmdImportProductCommand == null)
                {
                    _cmdImportProductCommand = new RelayCommand<Quote>(ImportProductExecute, CanImportProductExecute);
                }
                return _cmdImportProductCommand;
            }
        }

        public bool CanDiscountExecute(Object param)
        {
            // Discount needs a selected line; DiscountExecute itself only sends
            // ViewDiscountExecute.
            if (SelectedQuoteLine != null)
                return true;

            return false;
        }

        private void DiscountExecute(Object param)
        {
            App.Msn.NotifyColleagues("ViewDiscountExecute");
        }

        public ICommand CmdDiscountQuoteLine
        {
            get
            {
                if (_cmdDiscountCommand == null)
                {
                    _cmdDiscountCommand = new RelayCommand<Quote>(DiscountExecute, CanDiscountExecute);
                }
                return _cmdDiscountCommand;
            }
        }

        public bool CanEditQuoteExecute(Object param)
        {
            if (Selection != null)
                return true;

            return false;
        }

        private void EditQuoteExecute(Object param)
        {
            App.Msn.NotifyColleagues("ViewInfoQuoteExecute");
        }

        public ICommand CmdEditQuoteCommand
        {
            get
            {
                if (_cmdEditQuoteCommand == null)
                {
                    _cmdEditQuoteCommand = new RelayCommand<Quote>(EditQuoteExecute, CanEditQuoteExecute);
                }
                return _cmdEditQuoteCommand;
            }
        }

        public ObservableCollection<Measurement> Measurements
        {
            get
            {
                return m_cMeasurements;
            }
            set
            {
                m_cMeasurements = value;
                OnPropertyChanged("Measurements");
            }
        }

        private bool CanCheckHolding(Object parameter)
        {
            return true;
        }

        private void CheckHoldingExecute(Object parameter)
        {
            // Toggles between Hidden and Visible, and any other value, such as Collapsed, becomes
            // Hidden. Starting from the default Visible, the first call hides the label.
            if (HoldingLabelVisibility == Visibility.Hidden)
                HoldingLabelVisibility = Visibility.Visible;
            else
                HoldingLabelVisibility = Visibility.Hidden;
        }

        public ICommand CheckHoldingCommand
        {
            get
            {
                if (_cmdCheckHolding == null)
                {
                    _cmdCheckHolding = new RelayCommand<Quote>(CheckHoldingExecute, CanCheckHolding);
                }
                return _cmdCheckHolding;
            }
        }

        private bool CanCheckInsurance(Object parameter)
        {
            return true;
        }

        private void CheckInsuranceExecute(Object parameter)
        {
            // Same toggle as CheckHoldingExecute, applied to TypeInsuranceLabelVisibility.
            if (TypeInsuranceLabelVisibility == Visibility.Hidden)
                TypeInsuranceLabelVisibility = Visibility.Visible;
            else
                TypeInsuranceLabelVisibility = Visibility.Hidden;
        }

        public ICommand CheckInsuranceCommand
        {
            get
            {
                if (_cmdCheckInsurance == null)
                {
                    _cmdCheckInsurance = new RelayCommand<Quote>(CheckInsuranceExecute, CanCheckInsurance);
                }
                return _cmdCheckInsurance;
            }
        }

        public bool CanPrintQuoteExecute(Object param)
        {
            // Printing needs a selected quote whose Total is above zero, so a quote totalling 0
            // cannot be printed.
            if (Selection != null && Selection.Total > 0)
                return true;

            return false;
        }

        private void PrintQuoteExecute(Object param)
        {
            App.Msn.NotifyColleagues("ViewPrintQuoteWindowExecute");
        }

        public ICommand CmdPrintQuote
        {
            get
            {
                if (_cmdPrintQuoteCommand == null)
                {
                    _cmdPrintQuoteCommand = new RelayCommand<Quote>(PrintQuoteExecute, CanPrintQuoteExecute);
                }
                return _cmdPrintQuoteCommand;
            }
        }

        public ObservableCollection<Payment> Payments
        {
            get { return m_cPayments; }
            set
            {
                m_cPayments = value;
                OnPropertyChanged("Payments");
            }
        }

        private bool CanConvertToInvoiceExecute(Object param)
        {
            if (Selection != null)
            {
                if (Selection.RelInvoice != null)
                    return false;

                return true;
            }
            return false;
        }

        private void ConvertToInvoiceExecute(Object param)
        {
            try
            {
                // The invoice-type selection message is sent first; pending changes are then saved
                // and all lists reloaded. An exception from any step is shown in a dialog.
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
                if (_cmdConvertToInvoiceCommand == null)
                {
                    _cmdConvertToInvoiceCommand = new RelayCommand<Quote>(ConvertToInvoiceExecute, CanConvertToInvoiceExecute);
                }
                return _cmdConvertToInvoiceCommand;
            }
        }

    }
}
