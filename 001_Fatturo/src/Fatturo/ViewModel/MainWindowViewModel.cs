/*
 * Backs the main window with one lazily built command per menu action. Every command except the
 * import only posts a named string through App.Msn, and the real work happens wherever that
 * message is handled. Each command object is created on the first read of its property and cached
 * in a field, so a binding always gets the same instance. RegisterCommand and DetachCommand are
 * switched by IsActiveLicense. The two download commands are enabled only while their status text
 * holds its idle label and wininet reports a connection. The import command has its own logic: it
 * copies an older database into App.Context in the order company user, insurance funds, clients,
 * invoices, invoice lines.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Runtime.InteropServices; // DllImport
using Fatturo.Models;
using Microsoft.Win32; // OpenFile Dialog


namespace Fatturo.ViewModel
{
    /// <summary>
    /// The setters below call OnPropertyChanged, inherited from BaseClass, to notify bound views.
    /// Every command property follows one pattern: a null check on a private field, a RelayCommand
    /// built from an execute method and a can-execute method, and a return of the cached field.
    /// </summary>
    public class MainWindowViewModel : BaseClass
    {

        #region Fields

        /// <summary>
        /// Backing value for IsActiveLicense. It alone decides which of RegisterCommand and
        /// DetachCommand is enabled.
        /// </summary>
        bool _IsActiveLicense;

        /// <summary>
        /// Cache fields for the command properties below. Each stays null until its property is
        /// first read, and from then on holds the one RelayCommand handed out.
        /// </summary>
        ICommand _navigateToClientPageCommand;
        ICommand _navigateToProductPageCommand;
        ICommand _navigateToQuotePageCommand;
        ICommand _navigateToInvoicePageCommand;
        ICommand _navigateToTypePaymentPageCommand;
        ICommand _navigateToVatPageCommand;
        ICommand _navigateToXMLInvoicePageCommand;
        ICommand _openUserWindowCommand;
        ICommand _CmdImpFromFatturo;
        ICommand _cmdTransferDataCommand;
        ICommand _cmdRestoreDataCommand;
        ICommand _cmdDocButtonCommand;
        ICommand _cmdCloseDocButtonCommand;
        ICommand _cmdTelAssCommand;
        ICommand _cmdInlGuideCommand;
        ICommand _cmdVideoCommand;
        ICommand _cmdInfoWinCommand;
        ICommand _cmdCloseInfoWinCommand;
        ICommand _cmdInvSchCommand;
        ICommand _cmdTecnSpecCommand;
        ICommand _cmdPdfTableCommand;
        ICommand _cmdExlTableCommand;
        ICommand _cmdSuggestionsCommand;
        ICommand _cmdRegisterCommand;
        ICommand _cmdDetachCommand;
        
        // Firme
        ICommand _navigateToOpenSignInvoiceCommand;

        // Aggiornamenti
        private string m_csCurDownloadStatusAmm = "Agg. Amministrazioni";
        /// <summary>
        /// Like the field above, this starts at its idle label. CanDownloadAmmExecute and
        /// CanDownloadDipExecute compare against these exact strings, so any change to a starting
        /// value must be made in the matching check too.
        /// </summary>
        private string m_csCurDownloadStatusDip = "Agg. Dipartimenti";
        /// <summary>
        /// Cached download commands, built on the first read of CmdDownloadAmmExecute and
        /// CmdDownloadDipExecute.
        /// </summary>
        ICommand _cmdDownloadAmmExecute;
        ICommand _cmdDownloadDipExecute;
        #endregion // Fields


        #region Public Members

        /// <summary>
        /// The setter raises PropertyChanged for IsActiveLicense only. It sends no can-execute
        /// notice of its own to the Register and Detach commands that read this value.
        /// </summary>
        public bool IsActiveLicense
        {
            get { return _IsActiveLicense; }
            set
            {
                _IsActiveLicense = value;
                OnPropertyChanged("IsActiveLicense");
            }
        }

        #region NavigateToClientPageCommand

        /// <summary>
        /// Client navigation is never disabled. The parameter is ignored, as in every can-execute
        /// method here that returns true.
        /// </summary>
        public Boolean CanNavigateToClientPageCommandExecute(object param)
        {
            return true;
        }
        /// <summary>
        /// Only posts "ViewClientExecute" through App.Msn. The page switch happens wherever that
        /// message is handled.
        /// </summary>
        public void NavigateToClientPageCommandExecute(object param)
        {
           
            App.Msn.NotifyColleagues("ViewClientExecute");

        }
        /// <summary>
        /// Built once on first read. The Client type argument goes to RelayCommand, but both
        /// callbacks take object and never read the parameter.
        /// </summary>
        public ICommand NavigateToClientPageCommand
        {
            get
            {
                if (_navigateToClientPageCommand == null)
                {
                    _navigateToClientPageCommand = new RelayCommand<Client>(
                        param => this.NavigateToClientPageCommandExecute(param),
                        param => this.CanNavigateToClientPageCommandExecute(param)
                        );
                }


                return _navigateToClientPageCommand;
            }
        }

        #endregion // NavigateToClientPageCommand

        #region NavigateToProductPageCommand

        /// <summary>
        /// Never disables product navigation.
        /// </summary>
        public bool CanNavigateToProductPageCommandExecute(object param)
        {
                return true;
        }
        /// <summary>
        /// Posts "ViewProductExecute". Nothing else changes in this view model.
        /// </summary>
        public void NavigateToProductPageCommandExecute(object param)
        {
            
            App.Msn.NotifyColleagues("ViewProductExecute");

        }
        /// <summary>
        /// Also typed RelayCommand&lt;Client&gt;, even though it posts the product message. The
        /// parameter is unused either way.
        /// </summary>
        public ICommand NavigateToProductPageCommand
        {
            get
            {
                if (_navigateToProductPageCommand == null)
                {
                    _navigateToProductPageCommand = new RelayCommand<Client>(
                        param => this.NavigateToProductPageCommandExecute(param),
                        param => this.CanNavigateToProductPageCommandExecute(param)
                        );
                }
                return _navigateToProductPageCommand;
            }
        }

        #endregion // NavigateToProductPageCommand

        #region NavigateToQuotePageCommand

        /// <summary>
        /// Never disables quote navigation.
        /// </summary>
        public Boolean CanNavigateToQuotePageCommandExecute(object param)
        {
                return true;
        }
        /// <summary>
        /// Posts "ViewQuoteExecute" for the quote page.
        /// </summary>
        public void NavigateToQuotePageCommandExecute(object param)
        {
            
            App.Msn.NotifyColleagues("ViewQuoteExecute");

        }
        /// <summary>
        /// Same lazy pattern, again typed with Client, with the parameter ignored.
        /// </summary>
        public ICommand NavigateToQuotePageCommand
        {
            get
            {

                if (_navigateToQuotePageCommand == null)
                {
                    _navigateToQuotePageCommand = new RelayCommand<Client>(
                        param => this.NavigateToQuotePageCommandExecute(param),
                        param => this.CanNavigateToQuotePageCommandExecute(param)
                        );
                }


                return _navigateToQuotePageCommand;
            }
        }

        #endregion // NavigateToQuotePageCommand

        #region NavigateToInvoicePageCommand

        /// <summary>
        /// Never disables invoice navigation.
        /// </summary>
        public Boolean CanNavigateToInvoicePageCommandExecute(object param)
        {
                return true;
        }
        /// <summary>
        /// Posts "ViewInvoiceExecute". The XML invoice command below posts a separate message.
        /// </summary>
        public void NavigateToInvoicePageCommandExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewInvoiceExecute");
        }
        /// <summary>
        /// Typed RelayCommand&lt;Invoice&gt;. The execute callback still ignores the parameter.
        /// </summary>
        public ICommand NavigateToInvoicePageCommand
        {
            get
            {
                if (_navigateToInvoicePageCommand == null)
                {
                    _navigateToInvoicePageCommand = new RelayCommand<Invoice>(
                        param => this.NavigateToInvoicePageCommandExecute(param),
                        param => this.CanNavigateToInvoicePageCommandExecute(param)
                        );
                }


                return _navigateToInvoicePageCommand;
            }
        }

        #endregion // NavigateToInvoicePageCommand


        #region NavigateToTypePaymentPageCommand

        /// <summary>
        /// Never disables the payment-type page.
        /// </summary>
        public bool CanNavigateToTypePaymentPageCommandExecute(object param)
        {
                return true;
        }
        /// <summary>
        /// Posts "ViewTypePaymentExecute".
        /// </summary>
        public void NavigateToTypePaymentPageCommandExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewTypePaymentExecute");

        }
        /// <summary>
        /// The public name is NavigateToPaymentPageCommand, without "Type", while the field and
        /// methods use TypePayment. Bindings must use this property name.
        /// </summary>
        public ICommand NavigateToPaymentPageCommand
        {
            get
            {
                if (_navigateToTypePaymentPageCommand == null)
                {
                    _navigateToTypePaymentPageCommand = new RelayCommand<Payment>(
                        param => this.NavigateToTypePaymentPageCommandExecute(param),
                        param => this.CanNavigateToTypePaymentPageCommandExecute(param)
                        );
                }


                return _navigateToTypePaymentPageCommand;
            }
        }

        #endregion // NavigateToTypePaymentPageCommand



       #region NavigateToVatPageCommand

        /// <summary>
        /// Never disables VAT navigation.
        /// </summary>
        public Boolean CanNavigateToVatPageCommandExecute(object param)
        {
                return true;
        }
        /// <summary>
        /// Posts "ViewVatExecute".
        /// </summary>
        public void NavigateToVatPageCommandExecute(object param)
        {

            App.Msn.NotifyColleagues("ViewVatExecute");

        }
        /// <summary>
        /// Typed RelayCommand&lt;VAT&gt;. The parameter is not read.
        /// </summary>
        public ICommand NavigateToVatPageCommand
        {
            get
            {

                if (_navigateToVatPageCommand == null)
                {
                    _navigateToVatPageCommand = new RelayCommand<VAT>(
                        param => this.NavigateToVatPageCommandExecute(param),
                        param => this.CanNavigateToVatPageCommandExecute(param)
                        );
                }


                return _navigateToVatPageCommand;
            }
        }

        #endregion // NavigateToVatPageCommand



        #region NavigateToXMLInvoicePageCommand

        /// <summary>
        /// Never disables the XML invoice page.
        /// </summary>
        public bool CanNavigateToXMLInvoicePageCommandExecute(object param)
        {
                return true;
        }
        /// <summary>
        /// Posts "ViewXMLInvoiceExecute", distinct from the plain invoice message.
        /// </summary>
        public void NavigateToXMLInvoicePageCommandExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewXMLInvoiceExecute");
        }
        /// <summary>
        /// Uses the same Invoice type argument as NavigateToInvoicePageCommand but its own cache
        /// field, so the two are separate instances.
        /// </summary>
        public ICommand NavigateToXMLInvoicePageCommand
        {
            get
            {
                if (_navigateToXMLInvoicePageCommand == null)
                {
                    _navigateToXMLInvoicePageCommand = new RelayCommand<Invoice>(
                        param => this.NavigateToXMLInvoicePageCommandExecute(param),
                        param => this.CanNavigateToXMLInvoicePageCommandExecute(param)
                        );
                }


                return _navigateToXMLInvoicePageCommand;
            }
        }

        #endregion // NavigateToXMLInvoicePageCommand

        #region OpenUserWindowCommand

        /// <summary>
        /// Never disables the user window.
        /// </summary>
        public bool CanOpenUserWindowCommandExecute(object param)
        {
                return true;
        }
        /// <summary>
        /// Posts "ViewOpenUserWindowExecute".
        /// </summary>
        public void OpenUserWindowCommandExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewOpenUserWindowExecute");
        }

        /// <summary>
        /// Cached RelayCommand&lt;User&gt;, built on first read.
        /// </summary>
        public ICommand OpenUserWindowCommand
        {
            get
            {
                if (_openUserWindowCommand == null)
                {
                    _openUserWindowCommand = new RelayCommand<User>(
                        param => this.OpenUserWindowCommandExecute(param),
                        param => this.CanOpenUserWindowCommandExecute(param)
                        );
                }
                return _openUserWindowCommand;
            }
        }

        #endregion // OpenUserWindowCommand

        #region ImpFromFatturo

        /// <summary>
        /// Always enabled. The import reads a local file and makes no license or connection check
        /// here.
        /// </summary>
        public Boolean CanImpFromFatturo(object param)
        {
            return true;
        }
        /// <summary>
        /// Imports a database from the older version that the user picks (*.sdf). It copies, in
        /// order: the company user, insurance funds, clients, each client's invoices, and each
        /// invoice's lines. VAT rates are created on demand. Cancelling the dialog does nothing.
        /// Any exception is caught and its message and stack trace are shown; rows saved before
        /// the failure stay in App.Context's database.
        /// </summary>
        public void ImpFromFatturoCommandExecute(object param)
        {
            // The dialog offers only .sdf files. ShowDialog returns a nullable bool, so comparing
            // with true treats both false and null as no import.
            OpenFileDialog cOfDialog = new OpenFileDialog();
            cOfDialog.Filter = "Database Fatturo ( *.sdf )|*.sdf";

            if (cOfDialog.ShowDialog() == true)
            {
                DataClassImport dbImport = null;
                try
                {
                    // DataClassImport is a context over the old database. Its connection string is
                    // replaced with the picked file before opening, so the import reads exactly
                    // that file.
                    dbImport = new DataClassImport();
                    dbImport.Database.Connection.ConnectionString = "Data Source=" + cOfDialog.FileName;
                    // Opening the connection first means a file that cannot be opened throws here,
                    // before App.Context is changed.
                    dbImport.Database.Connection.Open();

                  



                    // Step 1 : Importa utente

                  
                    if ( string.IsNullOrEmpty( App.Context.Users.First().CompanyName ) )
                    {
                        // This branch runs when the first user in App.Context has no company name.
                        // The old profile is then copied onto that user instead of adding a second
                        // one. If the old user table is empty, nothing is copied and no funds are
                        // imported.
                        if ( dbImport.Users.AsNoTracking().ToList().Count > 0 )
                        {
                            // Only the first old user is used. Any further rows in the old user
                            // table are ignored.
                            Fatturo.Models.Versione_Precedente.User1_0 cImportUser = dbImport.Users.AsNoTracking().ToList().First();


                            // Each assignment fetches App.Context.Users.First() again. The values
                            // written are committed by the SaveChanges that follows both branches.
                            App.Context.Users.First().Address = cImportUser.Address;
                            App.Context.Users.First().City = cImportUser.City;
                            App.Context.Users.First().CompanyName = cImportUser.CompanyName;
                            App.Context.Users.First().E_mail = cImportUser.E_mail;
                            App.Context.Users.First().Fax = cImportUser.Fax;
                            App.Context.Users.First().IBAN = cImportUser.IBAN;
                            // Math.Round with 0 digits uses round-half-to-even. For example, 4.5
                            // becomes 4, 5.5 becomes 6 and 20.4 becomes 20. An unset old ratio
                            // stays unset.
                            App.Context.Users.First().InsuranceRatio = cImportUser.InsuranceRatio.HasValue ? Math.Round(cImportUser.InsuranceRatio.Value, 0) : (decimal?)null;
                            App.Context.Users.First().InsuranceRatioTotal = cImportUser.InsuranceRatioTotal.HasValue ? Math.Round(cImportUser.InsuranceRatioTotal.Value, 0) : (decimal?)null;
                            App.Context.Users.First().Insurance = cImportUser.Insurance;
                            App.Context.Users.First().Holding = cImportUser.Holding;
                            // The holding ratios get the same whole-number rounding as the
                            // insurance ratios above.
                            App.Context.Users.First().HoldingRatio = cImportUser.HoldingRatio.HasValue ? Math.Round(cImportUser.HoldingRatio.Value, 0) : (decimal?)null;
                            App.Context.Users.First().HoldingRatioTotal = cImportUser.HoldingRatioTotal.HasValue ? Math.Round(cImportUser.HoldingRatioTotal.Value, 0) : (decimal?)null;
                            App.Context.Users.First().LogoName = cImportUser.LogoName;
                            App.Context.Users.First().ZipCode = cImportUser.ZipCode;
                            App.Context.Users.First().VAT = cImportUser.VAT;
                            App.Context.Users.First().Phone = cImportUser.Phone;
                            App.Context.Users.First().Mobile = cImportUser.Mobile;
                            App.Context.Users.First().Province = cImportUser.Province;
                            App.Context.Users.First().TaxCode = cImportUser.TaxCode;
                            // Importa casse
                            foreach ( Fatturo.Models.InsuranceFund cCurInsurance in dbImport.InsuranceFunds )
                            {
                                // A fund is added only when no fund with the same Code is stored.
                                // SaveChanges right after each add lets the Count query on the
                                // next pass see it. So a Code repeated in the old table still
                                // yields one row: with two old funds sharing a Code, the first is
                                // added and the second is skipped.
                                InsuranceFund cInsurance = new InsuranceFund();
                                cInsurance.Code = cCurInsurance.Code;
                                cInsurance.Name = cCurInsurance.Name;

                                if ( App.Context.InsuranceFunds.Where(c => c.Code == cInsurance.Code).Count() == 0 )
                                {
                                    App.Context.InsuranceFunds.Add(cInsurance);
                                    App.Context.SaveChanges();
                                }
                            }
                            // Imposta casse
                            if (cImportUser.InsuranceFund != null)
                            {
                                // Looked up by Code among the rows the loop above ensured exist.
                                // First() throws if none matches, and the import then ends in the
                                // catch.
                                App.Context.Users.First().InsuranceFund = App.Context.InsuranceFunds.Where(c => c.Code == cImportUser.InsuranceFund.Code).First();
                            }

                        }
                    }
                    else
                    {
                        // The current profile already has a company name, so the old profile is
                        // added as a separate User rather than overwriting it.
                        User cUsr = new User();
                        // With an empty old user table, First() throws here, before anything has
                        // been saved, and the catch reports it.
                        Fatturo.Models.Versione_Precedente.User1_0 cImportUser = dbImport.Users.AsNoTracking().ToList().First();

                        cUsr.Address       = cImportUser.Address;
                        cUsr.City          = cImportUser.City;
                        cUsr.CompanyName   = cImportUser.CompanyName;
                        cUsr.E_mail        = cImportUser.E_mail;
                        cUsr.Fax           = cImportUser.Fax;
                        cUsr.IBAN          = cImportUser.IBAN;
                        cUsr.InsuranceRatio = cImportUser.InsuranceRatio.HasValue ? Math.Round(cImportUser.InsuranceRatio.Value, 0) : (decimal?)null;
                        cUsr.InsuranceRatioTotal = cImportUser.InsuranceRatioTotal.HasValue ? Math.Round(cImportUser.InsuranceRatioTotal.Value, 0) : (decimal?)null;
                        cUsr.Insurance     = cImportUser.Insurance;
                        cUsr.Holding       = cImportUser.Holding;
                        cUsr.HoldingRatio  = cImportUser.HoldingRatio.HasValue ? Math.Round(cImportUser.HoldingRatio.Value, 0) : (decimal?)null;
                        cUsr.HoldingRatioTotal = cImportUser.HoldingRatioTotal.HasValue ? Math.Round(cImportUser.HoldingRatioTotal.Value, 0) : (decimal?)null;
                        cUsr.LogoName      = cImportUser.LogoName;
                        cUsr.ZipCode       = cImportUser.ZipCode;
                        cUsr.VAT           = cImportUser.VAT;
                        cUsr.Phone         = cImportUser.Phone;
                        cUsr.Mobile        = cImportUser.Mobile;
                        cUsr.Province      = cImportUser.Province;
                        cUsr.TaxCode       = cImportUser.TaxCode;

                        // Importa casse
                        foreach (Fatturo.Models.InsuranceFund cCurInsurance in dbImport.InsuranceFunds)
                        {
                            // Same Code-based check as in the branch above, with a save after each
                            // add so repeated Codes are not added twice.
                            InsuranceFund cInsurance = new InsuranceFund();
                            cInsurance.Code = cCurInsurance.Code;
                            cInsurance.Name = cCurInsurance.Name;

                            if (App.Context.InsuranceFunds.Where(c => c.Code == cInsurance.Code).Count() == 0)
                            {
                                App.Context.InsuranceFunds.Add(cInsurance);
                                App.Context.SaveChanges();
                            }
                        }
                        // Imposta casse
                        if (cImportUser.InsuranceFund != null)
                        {
                            // Set on the new user before it is added. The link is stored together
                            // with the user by the SaveChanges below.
                            cUsr.InsuranceFund = App.Context.InsuranceFunds.Where(c => c.Code == cImportUser.InsuranceFund.Code).First();
                        }

                        App.Context.Users.Add(cUsr);
                    }

                    // Commits the user changes of whichever branch ran. The insurance funds were
                    // already saved one by one.
                    App.Context.SaveChanges();


                    // Step 2 : Sostituisci pannello amministrazione in corso

                    App.m_cMainWnd.userViewModel = new UserViewModel();



                    //Step 3 : Importa i clienti

                    foreach (Fatturo.Models.Versione_Precedente.Client1_0 cCurClient in dbImport.Clients.AsNoTracking().ToList())
                    {
                        // Each old client becomes a new Client, with no check for an existing
                        // match. Importing the same file twice adds the clients, and their
                        // invoices, a second time.
                        Client cClient = new Client();
                        cClient.Active = cCurClient.Active;
                        cClient.Address = cCurClient.Address;
                        cClient.City = cCurClient.City;
                        cClient.CompanyName = cCurClient.CompanyName;
                        cClient.E_mail = cCurClient.E_mail;
                        cClient.Fax = cCurClient.Fax;
                        cClient.Mobile = cCurClient.Mobile;
                        cClient.Notes = cCurClient.Notes;
                        cClient.OtherAddress = cCurClient.OtherAddress;
                        cClient.OtherCity = cCurClient.OtherCity;
                        cClient.OtherMobile = cCurClient.OtherMobile;
                        cClient.OtherProvince = cCurClient.OtherProvince;
                        cClient.OtherPhone = cCurClient.OtherPhone;
                        cClient.OtherZipCode = cCurClient.OtherZipCode;
                        cClient.Phone = cCurClient.Phone;
                        cClient.Reference = cCurClient.Reference;
                        cClient.ZipCode = cCurClient.ZipCode;
                        // Field names differ between versions: the old VAT and TaxCode go to
                        // CompanyVATNumber and CompanyTaxCode.
                        cClient.CompanyVATNumber = cCurClient.VAT;
                        cClient.Province = cCurClient.Province;
                        cClient.CompanyTaxCode = cCurClient.TaxCode;



                        // The client is added and saved before its invoices are built, so it is
                        // already stored when InvClient.FromClient is called for each of them.
                        App.Context.Clients.Add(cClient);
                        App.Context.SaveChanges();



                        // Step 3.1 Importa fatture cliente
                        foreach (Fatturo.Models.Versione_Precedente.Invoice1_0 cCurInvoice in cCurClient.Invoices)
                        {
                            // Serials, numbering, totals and amounts are copied as stored. Nothing
                            // is recalculated during import.
                            Invoice cInvoice = new Invoice();
                            
                            cInvoice.Client = InvClient.FromClient(cClient);
                            cInvoice.Currency = cCurInvoice.Currency;
                            cInvoice.Date = cCurInvoice.Date;
                            cInvoice.DocumentType = cCurInvoice.DocumentType;
                            cInvoice.ExpensesDescription = cCurInvoice.ExpensesDescription;
                            cInvoice.InvoiceSerial = cCurInvoice.InvoiceSerial;
                            cInvoice.NationalCode = cCurInvoice.NationalCode;
                            cInvoice.SuffixStringInvoiceSerial = cCurInvoice.SuffixStringInvoiceSerial;
                            cInvoice.ExpensesAmount = cCurInvoice.ExpensesAmount;
                            cInvoice.HoldingAmount = cCurInvoice.HoldingAmount;
                            cInvoice.InsuranceAmount = cCurInvoice.InsuranceAmount;
                            cInvoice.IntInvoiceSerial = cCurInvoice.IntInvoiceSerial;                                    
                            cInvoice.Insurance = cCurInvoice.Insurance;
                            cInvoice.IsPAInvoice = cCurInvoice.IsPAInvoice;
                            cInvoice.NetTotal = cCurInvoice.NetTotal;
                            cInvoice.Total = cCurInvoice.Total;
                            cInvoice.TotalDocument = cCurInvoice.TotalDocument;
                            cInvoice.VATTotal = cCurInvoice.VATTotal;



                            // Expense VAT is matched by Code against App.Context.VATs. When the
                            // Code is missing, a VAT row is built from the old values and saved at
                            // once, so later invoices and lines with that Code find it. For
                            // example, three old items sharing a Code not yet stored produce one
                            // new VAT row, used by all three.
                            if (cCurInvoice.VATOnExpenses != null)
                            {
                                // Count() and First() each run their own query on the same Code.
                                if (App.Context.VATs.Where(c => c.Code == cCurInvoice.VATOnExpenses.Code).Count() > 0)
                                {
                                    cInvoice.VATOnExpenses = App.Context.VATs.Where(c => c.Code == cCurInvoice.VATOnExpenses.Code).First();
                                }
                                else
                                {
                                    VAT cVATExp = new VAT();
                                    cVATExp.Value = cCurInvoice.VATOnExpenses.Value;
                                    cVATExp.Code = cCurInvoice.VATOnExpenses.Code;
                                    cVATExp.NotDetuctible = cCurInvoice.VATOnExpenses.NotDetuctible;
                                    cVATExp.Description = cCurInvoice.VATOnExpenses.Description;

                                    App.Context.VATs.Add(cVATExp);
                                    App.Context.SaveChanges();

                                    cInvoice.VATOnExpenses = cVATExp;
                                }
                            }

                            // The invoice is added and saved before its lines, so each line below
                            // can point at an invoice that is already stored.
                            App.Context.Invoices.Add(cInvoice);
                            // Crea fattura
                            App.Context.SaveChanges();


                            // Importa righe
                            foreach (Fatturo.Models.Versione_Precedente.InvoiceLine1_0 cCurInvLine in cCurInvoice.InvoiceLines)
                            {
                                Fatturo.Models.InvoiceLine cInvLine = new InvoiceLine();
                                // Lines are linked through the Invoice navigation property to the
                                // entity just saved, not through any key from the old database.
                                cInvLine.Invoice = cInvoice;
                                cInvLine.Description = cCurInvLine.Description;
                                cInvLine.UnitMeasure = cCurInvLine.UnitMeasure;
                                cInvLine.VATNature = cCurInvLine.VATNature;
                                cInvLine.ElementPrice = cCurInvLine.ElementPrice;
                                cInvLine.LineNumber = cCurInvLine.LineNumber;
                                cInvLine.EndPeriod = cCurInvLine.EndPeriod;
                                cInvLine.StartPeriod = cCurInvLine.StartPeriod;
                                cInvLine.Holding = cCurInvLine.Holding;
                                cInvLine.Quantity = cCurInvLine.Quantity;
                                cInvLine.TotalPrice = cCurInvLine.TotalPrice;
                                cInvLine.Insurance = cCurInvLine.Insurance;
                                // Line VAT uses the same lookup-or-create step, against the same
                                // VATs table. A Code first created for expenses is therefore
                                // reused here, and the reverse.
                                if (cCurInvLine.VAT != null)
                                {
                                    if (App.Context.VATs.Where(c => c.Code == cCurInvLine.VAT.Code).Count() > 0)
                                    {
                                        cInvLine.VAT = App.Context.VATs.Where(c => c.Code == cCurInvLine.VAT.Code).First();
                                    }
                                    else
                                    {
                                        VAT cVATExp = new VAT();
                                        cVATExp.Value = cCurInvLine.VAT.Value;
                                        cVATExp.Code = cCurInvLine.VAT.Code;
                                        cVATExp.NotDetuctible = cCurInvLine.VAT.NotDetuctible;
                                        cVATExp.Description = cCurInvLine.VAT.Description;

                                        App.Context.VATs.Add(cVATExp);
                                        App.Context.SaveChanges();

                                        cInvLine.VAT = cVATExp;
                                    }
                                }
                                App.Context.InvoiceLines.Add(cInvLine);

                                // Each line is saved on its own. A failure partway leaves the
                                // earlier lines of this invoice stored.
                                App.Context.SaveChanges();

                            }

                            // Runs after all lines of this invoice. Its changes have normally
                            // already been saved line by line.
                            App.Context.SaveChanges();


                        }


                    }

                    // Final commit after the last client.
                    App.Context.SaveChanges();




                    // The import connection is closed here on success; after an exception the
                    // context is disposed below, which closes it too.
                    dbImport.Database.Connection.Close();
                }
                catch ( Exception ex )
                {
                    // Errors from any step land here. The message box is the only report, and the
                    // method then returns normally.
                    MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
                }
                finally
                {
                    // dbImport is still null if its constructor threw, and disposal is then
                    // skipped.
                    if (dbImport != null)
                        dbImport.Dispose();
                }



            }

            
        }

        /// <summary>
        /// Cached RelayCommand&lt;User&gt; that runs the import. The parameter is ignored.
        /// </summary>
        public ICommand CmdImpFromFatturo
        {
            get
            {
                if (_CmdImpFromFatturo == null)
                {
                    _CmdImpFromFatturo = new RelayCommand<User>(
                        param => this.ImpFromFatturoCommandExecute(param),
                        param => this.CanImpFromFatturo(param)
                        );
                }
                return _CmdImpFromFatturo;
            }
        }

        #endregion //CmdImpFromFatturo




        #region TransferDataCommand

        /// <summary>
        /// Never disables the data transfer action.
        /// </summary>
        public bool CanTransferDataCommand(object param)
        {
                return true;
        }
        /// <summary>
        /// Posts "TransferDataExecute", the same text as the method name.
        /// </summary>
        public void TransferDataExecute(object param)
        {
            App.Msn.NotifyColleagues("TransferDataExecute");
        }

        /// <summary>
        /// Built once on first read, like the other commands.
        /// </summary>
        public ICommand TransferDataCommand
        {
            get
            {
                if (_cmdTransferDataCommand == null)
                {
                    _cmdTransferDataCommand = new RelayCommand<User>(
                        param => this.TransferDataExecute(param),
                        param => this.CanTransferDataCommand(param)
                        );
                }
                return _cmdTransferDataCommand;
            }
        }

        #endregion // TransferDataCommand

        #region RestoreDataCommand

        /// <summary>
        /// Never disables the restore action.
        /// </summary>
        public bool CanRestoreDataCommand(object param)
        {
                return true;
        }
        /// <summary>
        /// Posts "RestoreDataExecute". The restore itself happens wherever that message is handled.
        /// </summary>
        public void RestoreDataExecute(object param)
        {
            App.Msn.NotifyColleagues("RestoreDataExecute");
        }

        /// <summary>
        /// Cached RelayCommand&lt;User&gt;, built on first read.
        /// </summary>
        public ICommand RestoreDataCommand
        {
            get
            {
                if (_cmdRestoreDataCommand == null)
                {
                    _cmdRestoreDataCommand = new RelayCommand<User>(
                        param => this.RestoreDataExecute(param),
                        param => this.CanRestoreDataCommand(param)
                        );
                }
                return _cmdRestoreDataCommand;
            }
        }

        #endregion // RestoreDataCommand


        #region DocButtonCommand

        /// <summary>
        /// Never disables the document window.
        /// </summary>
        public bool CanDocCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "ViewDocLexExecute". The text differs from the command name, and handlers are
        /// matched on the message text, not the property name.
        /// </summary>
        public void DocExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewDocLexExecute");
        }

        /// <summary>
        /// Bound under the name DocButtonCommand.
        /// </summary>
        public ICommand DocButtonCommand
        {
            get
            {
                if (_cmdDocButtonCommand == null)
                {
                    _cmdDocButtonCommand = new RelayCommand<User>(
                        param => this.DocExecute(param),
                        param => this.CanDocCommand(param)
                        );
                }
                return _cmdDocButtonCommand;
            }
        }

        #endregion // DocButtonCommand

        #region CloseDocGovWindowCommand

        /// <summary>
        /// Never disables closing the document window.
        /// </summary>
        public bool CanCloseDocCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// "CloseViewDocLex_Execute" contains an underscore, unlike the other messages, and must be
        /// matched exactly.
        /// </summary>
        public void CloseDocExecute(object param)
        {
            App.Msn.NotifyColleagues("CloseViewDocLex_Execute");
        }

        /// <summary>
        /// Public name CloseDocGovWindowCommand, cached in _cmdCloseDocButtonCommand.
        /// </summary>
        public ICommand CloseDocGovWindowCommand
        {
            get
            {
                if (_cmdCloseDocButtonCommand == null)
                {
                    _cmdCloseDocButtonCommand = new RelayCommand<User>(
                        param => this.CloseDocExecute(param),
                        param => this.CanCloseDocCommand(param)
                        );
                }
                return _cmdCloseDocButtonCommand;
            }
        }

        #endregion // CloseDocGovWindowCommand

        #region TeleAssistenzaCommand

        /// <summary>
        /// Never disables the assistance action.
        /// </summary>
        public bool CanTelAssCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "TelAssExecute".
        /// </summary>
        public void TelAssExecute(object param)
        {
            App.Msn.NotifyColleagues("TelAssExecute");
        }

        /// <summary>
        /// Public name TeleAssistenzaCommand, backed by _cmdTelAssCommand.
        /// </summary>
        public ICommand TeleAssistenzaCommand
        {
            get
            {
                if (_cmdTelAssCommand == null)
                {
                    _cmdTelAssCommand = new RelayCommand<User>(
                        param => this.TelAssExecute(param),
                        param => this.CanTelAssCommand(param)
                        );
                }
                return _cmdTelAssCommand;
            }
        }

        #endregion // TeleAssistenzaCommand

        #region InlineGuideCommand

        /// <summary>
        /// Never disables the guide.
        /// </summary>
        public bool CanInlineGuideCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "InlineGuideExecute".
        /// </summary>
        public void InlineGuideExecute(object param)
        {
            App.Msn.NotifyColleagues("InlineGuideExecute");
        }

        /// <summary>
        /// Cached in _cmdInlGuideCommand.
        /// </summary>
        public ICommand InlineGuideCommand
        {
            get
            {
                if (_cmdInlGuideCommand == null)
                {
                    _cmdInlGuideCommand = new RelayCommand<User>(
                        param => this.InlineGuideExecute(param),
                        param => this.CanInlineGuideCommand(param)
                        );
                }
                return _cmdInlGuideCommand;
            }
        }

        #endregion // InlineGuideCommand

        #region VideoCommand

        /// <summary>
        /// Never disables the video action.
        /// </summary>
        public bool CanVideoCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "VideoExecute".
        /// </summary>
        public void VideoExecute(object param)
        {
            App.Msn.NotifyColleagues("VideoExecute");
        }

        /// <summary>
        /// Cached RelayCommand&lt;User&gt;, built on first read.
        /// </summary>
        public ICommand VideoCommand
        {
            get
            {
                if (_cmdVideoCommand == null)
                {
                    _cmdVideoCommand = new RelayCommand<User>(
                        param => this.VideoExecute(param),
                        param => this.CanVideoCommand(param)
                        );
                }
                return _cmdVideoCommand;
            }
        }

        #endregion // VideoCommand

        #region OpenInfoWinCommand

        /// <summary>
        /// Never disables opening the info window.
        /// </summary>
        public bool CanOpenInfoWinCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "ViewInfoWindowExecute". It pairs with the close command below, which posts a
        /// different message.
        /// </summary>
        public void OpenInfoWinExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewInfoWindowExecute");
        }

        /// <summary>
        /// Cached in _cmdInfoWinCommand.
        /// </summary>
        public ICommand OpenInfoWinCommand
        {
            get
            {
                if (_cmdInfoWinCommand == null)
                {
                    _cmdInfoWinCommand = new RelayCommand<User>(
                        param => this.OpenInfoWinExecute(param),
                        param => this.CanOpenInfoWinCommand(param)
                        );
                }
                return _cmdInfoWinCommand;
            }
        }

        #endregion // OpenInfoWinCommand

        #region CloseInfoWinCommand

        /// <summary>
        /// Never disables closing the info window.
        /// </summary>
        public bool CanCloseInfoWinCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "ViewCloseInfoWindowExecute".
        /// </summary>
        public void CloseInfoWinExecute(object param)
        {
            App.Msn.NotifyColleagues("ViewCloseInfoWindowExecute");
        }

        /// <summary>
        /// Public name CloseInfoWindowCommand, backed by _cmdCloseInfoWinCommand.
        /// </summary>
        public ICommand CloseInfoWindowCommand
        {
            get
            {
                if (_cmdCloseInfoWinCommand == null)
                {
                    _cmdCloseInfoWinCommand = new RelayCommand<User>(
                        param => this.CloseInfoWinExecute(param),
                        param => this.CanCloseInfoWinCommand(param)
                        );
                }
                return _cmdCloseInfoWinCommand;
            }
        }

        #endregion // CloseInfoWinCommand

        #region InvoiceSchemeCommand

        /// <summary>
        /// Never disables the invoice scheme action.
        /// </summary>
        public bool CanInvSchCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "InvoiceSchExecute".
        /// </summary>
        public void InvSchExecute(object param)
        {
            App.Msn.NotifyColleagues("InvoiceSchExecute");
        }

        /// <summary>
        /// Cached in _cmdInvSchCommand.
        /// </summary>
        public ICommand InvSchCommand
        {
            get
            {
                if (_cmdInvSchCommand == null)
                {
                    _cmdInvSchCommand = new RelayCommand<User>(
                        param => this.InvSchExecute(param),
                        param => this.CanInvSchCommand(param)
                        );
                }
                return _cmdInvSchCommand;
            }
        }

        #endregion // InvoiceSchemeCommand

        #region InvoiceTechnicalSpecificationCommand

        /// <summary>
        /// Never disables the technical specification action.
        /// </summary>
        public bool CanTecnSpecCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "InvoiceTechnicalSpecificationExecute".
        /// </summary>
        public void TecnSpecExecute(object param)
        {
            App.Msn.NotifyColleagues("InvoiceTechnicalSpecificationExecute");
        }

        /// <summary>
        /// Public name TechnicalSpecificationCommand, backed by _cmdTecnSpecCommand.
        /// </summary>
        public ICommand TechnicalSpecificationCommand
        {
            get
            {
                if (_cmdTecnSpecCommand == null)
                {
                    _cmdTecnSpecCommand = new RelayCommand<User>(
                        param => this.TecnSpecExecute(param),
                        param => this.CanTecnSpecCommand(param)
                        );
                }
                return _cmdTecnSpecCommand;
            }
        }

        #endregion // InvoiceTechnicalSpecificationCommand

        #region InvoicePdfTableCommand

        /// <summary>
        /// Never disables the PDF table action.
        /// </summary>
        public bool CanPdfTableCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "InvoicePdfTableExecute".
        /// </summary>
        public void PdfTableExecute(object param)
        {
            App.Msn.NotifyColleagues("InvoicePdfTableExecute");
        }

        /// <summary>
        /// Cached in _cmdPdfTableCommand.
        /// </summary>
        public ICommand InvoicePdfTableCommand
        {
            get
            {
                if (_cmdPdfTableCommand == null)
                {
                    _cmdPdfTableCommand = new RelayCommand<User>(
                        param => this.PdfTableExecute(param),
                        param => this.CanPdfTableCommand(param)
                        );
                }
                return _cmdPdfTableCommand;
            }
        }

        #endregion // InvoicePdfTableCommand


        #region InvoiceExlTableCommand

        /// <summary>
        /// Never disables the Excel table action.
        /// </summary>
        public bool CanExlTableCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "InvoiceExlTableExecute".
        /// </summary>
        public void ExlTableExecute(object param)
        {
            App.Msn.NotifyColleagues("InvoiceExlTableExecute");
        }

        /// <summary>
        /// Cached in _cmdExlTableCommand.
        /// </summary>
        public ICommand InvoiceExlTableCommand
        {
            get
            {
                if (_cmdExlTableCommand == null)
                {
                    _cmdExlTableCommand = new RelayCommand<User>(
                        param => this.ExlTableExecute(param),
                        param => this.CanExlTableCommand(param)
                        );
                }
                return _cmdExlTableCommand;
            }
        }

        #endregion // InvoiceExlTableCommand


        #region InvoiceSuggestionsCommand

        /// <summary>
        /// Never disables the suggestions action.
        /// </summary>
        public bool CanSuggestionsCommand(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "InvoiceSuggestionsExecute".
        /// </summary>
        public void SuggestionsExecute(object param)
        {
            App.Msn.NotifyColleagues("InvoiceSuggestionsExecute");
        }

        /// <summary>
        /// Cached in _cmdSuggestionsCommand.
        /// </summary>
        public ICommand InvoiceSuggestionsCommand
        {
            get
            {
                if (_cmdSuggestionsCommand == null)
                {
                    _cmdSuggestionsCommand = new RelayCommand<User>(
                        param => this.SuggestionsExecute(param),
                        param => this.CanSuggestionsCommand(param)
                        );
                }
                return _cmdSuggestionsCommand;
            }
        }

        #endregion // InvoiceSuggestionsCommand

        #region RegisterCommand

        /// <summary>
        /// Enabled only while no license is active. This is the exact opposite of CanDetachCommand,
        /// so exactly one of the two commands is enabled at any time.
        /// </summary>
        public bool CanRegisterCommand(object param)
        {
            //If no active license yet
            if (!IsActiveLicense)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Posts "RegisterExecute". Setting IsActiveLicense afterwards happens outside this view
        /// model.
        /// </summary>
        public void RegisterExecute(object param)
        {
            App.Msn.NotifyColleagues("RegisterExecute");
        }

        /// <summary>
        /// Cached RelayCommand&lt;User&gt; whose can-execute reads IsActiveLicense on each check.
        /// </summary>
        public ICommand RegisterCommand
        {
            get
            {
                if (_cmdRegisterCommand == null)
                {
                    _cmdRegisterCommand = new RelayCommand<User>(
                        param => this.RegisterExecute(param),
                        param => this.CanRegisterCommand(param)
                    );
                }
                return _cmdRegisterCommand;
            }
        }

        #endregion // RegisterCommand

        #region Detach Command

        /// <summary>
        /// Enabled only while a license is active, mirroring CanRegisterCommand.
        /// </summary>
        public bool CanDetachCommand(object param)
        {
            //If an active license is already applied
            if (IsActiveLicense)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Posts "DetachExecute".
        /// </summary>
        public void DetachExecute(object param)
        {
            App.Msn.NotifyColleagues("DetachExecute");
        }

        /// <summary>
        /// Cached RelayCommand&lt;User&gt;. Its enabled state follows IsActiveLicense.
        /// </summary>
        public ICommand DetachCommand
        {
            get
            {
                if (_cmdDetachCommand == null)
                {
                    _cmdDetachCommand = new RelayCommand<User>(
                        param => this.DetachExecute(param),
                        param => this.CanDetachCommand(param)
                    );
                }
                return _cmdDetachCommand;
            }
        }

        #endregion // Detach Command

        /// <summary>
        /// A read-only text built on each get. Nothing in this class raises PropertyChanged for it.
        /// </summary>
        public String CurrentUser
        {
            get
            {
                // Any value of App.demo other than true shows the license holder. True shows the
                // free-version notice.
                if (App.demo != true)
                {
                    // The surname may contain the HTML entity "&rsquo;", which is shown as a plain
                    // apostrophe. App.userSurname must not be null here or Replace throws.
                    return "Licenza intestata a: " + App.userName + " " + App.userSurname.Replace("&rsquo;", "'");
                }
                else
                {
                    // Fixed text for the demo case. No user data is read.
                    return "VERSIONE GRATUITA PER LA GESTIONE DEL PREVENTIVO OBBLIGATORIO";
                }
            }

        }

        #endregion // Public Members


        #region Sign Invoice Code

        #region NavigateToSignInvoiceCommand

        /// <summary>
        /// Never disables the sign-invoice page.
        /// </summary>
        public bool CanSignInvoiceCommandExecute(object param)
        {
            return true;
        }
        /// <summary>
        /// Posts "ViewSignInvoiceExecute".
        /// </summary>
        public void NavigateToSignInvoiceCommandExecute(object param)
        {

            App.Msn.NotifyColleagues("ViewSignInvoiceExecute");

        }
        /// <summary>
        /// Typed RelayCommand&lt;Client&gt; and cached in _navigateToOpenSignInvoiceCommand. The
        /// parameter is ignored.
        /// </summary>
        public ICommand NavigateToSignInvoiceCommand
        {
            get
            {
                if (_navigateToOpenSignInvoiceCommand == null)
                {
                    _navigateToOpenSignInvoiceCommand = new RelayCommand<Client>(
                        param => this.NavigateToSignInvoiceCommandExecute(param),
                        param => this.CanSignInvoiceCommandExecute(param)
                        );
                }
                return _navigateToOpenSignInvoiceCommand;
            }
        }

    #endregion // NavigateToSignInvoiceCommand

    #endregion // Sign Invoice Code

        #region IsInternetAvailable

        // declare PInvoke signature
        [DllImport("wininet.dll")]
        extern static bool InternetGetConnectedState(out int description, int reservedValue);
        /// <summary>
        /// Asks wininet through P/Invoke whether the system reports an Internet connection. Only
        /// the boolean result is used, so this reflects the system's connection state, not whether
        /// any particular server can be reached. Being static, it reads no instance state.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            // description of the connection, not used
            int description;
            // The reserved argument is passed as 0, and the returned flags are discarded.
            return InternetGetConnectedState(out description, 0);
        }

        #endregion


        #region CmdDownloadAmmExecute

        /// <summary>
        /// While CurDownloadStatusAmm holds any text other than "Agg. Amministrazioni", the command
        /// stays disabled. The label must be set back to exactly that string to enable it again.
        /// With the idle label in place, the result depends on IsInternetAvailable.
        /// </summary>
        public bool CanDownloadAmmExecute(object param)
        {
            // Blocca il tasto se il downfload e' attivo

            if (this.CurDownloadStatusAmm != "Agg. Amministrazioni")
                return false;
            

            // Runs on every can-execute check, so each re-evaluation makes a wininet call.
            return IsInternetAvailable();
        }
        /// <summary>
        /// Posts "DownloadAmministrazioniPaExecute". The download and any status updates happen
        /// wherever that message is handled.
        /// </summary>
        public void DownloadAmmCommandExecute(object param)
        {
            App.Msn.NotifyColleagues("DownloadAmministrazioniPaExecute");
            
        }

        /// <summary>
        /// Typed RelayCommand&lt;object&gt;. Its enabled state depends on both the status text and
        /// connectivity.
        /// </summary>
        public ICommand CmdDownloadAmmExecute
        {
            get
            {
                if (_cmdDownloadAmmExecute == null)
                {
                    _cmdDownloadAmmExecute = new RelayCommand<object>(
                        param => this.DownloadAmmCommandExecute(param),
                        param => this.CanDownloadAmmExecute(param)
                        );
                }
                return _cmdDownloadAmmExecute;
            }
        }

        #endregion // CmdDownloadAmmExecute

        #region CmdDownloadDipExecute
        /// <summary>
        /// Same rule as CanDownloadAmmExecute, with the idle label "Agg. Dipartimenti". Any other
        /// status text disables the command.
        /// </summary>
        public bool CanDownloadDipExecute(object param)
        {
            if (this.CurDownloadStatusDip != "Agg. Dipartimenti")
                return false;
            return IsInternetAvailable();
        }
        /// <summary>
        /// Posts "DownloadCodUfficiPaExecute".
        /// </summary>
        public void DownloadDipCommandExecute(object param)
        {
            App.Msn.NotifyColleagues("DownloadCodUfficiPaExecute");

        }

        /// <summary>
        /// Cached RelayCommand&lt;object&gt;, built on first read.
        /// </summary>
        public ICommand CmdDownloadDipExecute
        {
            get
            {
                if (_cmdDownloadDipExecute == null)
                {
                    _cmdDownloadDipExecute = new RelayCommand<object>(
                        param => this.DownloadDipCommandExecute(param),
                        param => this.CanDownloadDipExecute(param)
                        );
                }
                return _cmdDownloadDipExecute;
            }
        }

#endregion // CmdDownloadDipExecute

    #region CurDownloadStatusAmm
        /// <summary>
        /// The setter raises PropertyChanged. Writing any text other than the idle label disables
        /// CmdDownloadAmmExecute until that label is written back.
        /// </summary>
        public String CurDownloadStatusAmm
        {
            get { return m_csCurDownloadStatusAmm; }
            set
            {
                m_csCurDownloadStatusAmm = value;
                OnPropertyChanged("CurDownloadStatusAmm");
            }
        }
        #endregion // CurDownloadStatusAmm

        #region CurDownloadStatusDip
        /// <summary>
        /// Same contract as CurDownloadStatusAmm: it is compared with "Agg. Dipartimenti" to enable
        /// CmdDownloadDipExecute.
        /// </summary>
        public String CurDownloadStatusDip
        {
            get { return m_csCurDownloadStatusDip; }
            set
            {
                m_csCurDownloadStatusDip = value;
                OnPropertyChanged("CurDownloadStatusDip");
            }
        }
    #endregion // CurDownloadStatusDip
    }
}
