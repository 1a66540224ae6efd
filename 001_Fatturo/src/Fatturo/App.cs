using System;
using System.Linq;
using Microsoft.Win32;
using Fatturo.Models;

namespace Fatturo {
    
    
    /// <summary>
    /// App
    /// </summary>
    public class App : System.Windows.Application {
        
        private Fatturo.View.Windows.UserWindows.InsertSerialWindow serialWin;
        
        private Fatturo.ViewModel.MainWindowViewModel mainWindowViewModel;
        
        private Fatturo.View.Windows.UpdateDownload updateWin;
        
        public static Fatturo.Models.DataClass Context {
            get {
                return ctx;
            }
        }

        //--> Messanger, comunicatore per la comunicazione tra ViewModel e Model
        /// <summary>
        /// Gets the application messenger instance.
        /// </summary>
        internal static Fatturo.Utilities.Messenger Msn {
            get {
                return _messenger;
            }
        }
        /// <summary>
        /// Lista Amministrazioni
        /// </summary>
        public static DevExpress.Xpf.Core.ObservableCollectionCore<Fatturo.Classes.CAmministrazione> Amministrazioni {
            get {
                return m_cAmministrazioni;
            }
            set {
                m_cAmministrazioni = value;
            }
        }
        /// <summary>
        /// Lista dipartimenti
        /// </summary>
        public static DevExpress.Xpf.Core.ObservableCollectionCore<Fatturo.Classes.CDipartimento> Dipartimenti {
            get {
                return m_cDipartimenti;
            }
            set {
                m_cDipartimenti = value;
            }
        }
        
        public Fatturo.View.Windows.UserWindows.SplashWindow splash;
        public static Fatturo.MainWindow m_cMainWnd;
        private static DevExpress.Xpf.Core.ObservableCollectionCore<Fatturo.Classes.CAmministrazione> m_cAmministrazioni;
        private static DevExpress.Xpf.Core.ObservableCollectionCore<Fatturo.Classes.CDipartimento> m_cDipartimenti;
        
        internal const string VIEW_PRODUCTS_EXECUTE = "ViewProductExecute";
        
        internal const string VIEW_SIGN_INVOICE_EXECUTE = "ViewSignInvoiceExecute";
        
        internal const string VIEW_QUOTES_EXECUTE = "ViewQuoteExecute";
        
        internal const string VIEW_INFO_VAT_EXECUTE = "ViewInfoVatExecute";
        
        internal const string VIEW_DISCOUNT_EXECUTE = "ViewDiscountExecute";
        
        internal const string VIEW_INFO_PAYMENT_EXECUTE = "ViewInfoTypPaymentExecute";
        
        internal const string VIEW_INFO_PRODUCT_EXECUTE = "ViewInfoProductExecute";
        
        internal const string VIEW_DUPLICATE_PRODUCT_EXECUTE = "ViewDuplicateProductExecute";
        
        internal const string VIEW_INFO_QUOTE_EXECUTE = "ViewInfoQuoteExecute";
        
        internal const string VIEW_EDIT_QUOTE_EXECUTE = "ViewEditQuoteExecute";
        
        internal const string VIEW_IMPORT_PRODUCT_EXECUTE = "ViewImportProductExecute";
        
        internal const string VIEW_CLIENT_EXECUTE = "ViewClientExecute";
        
        internal const string VIEW_INVOICE_EXECUTE = "ViewInvoiceExecute";
        
        internal const string VIEW_VAT_EXECUTE = "ViewVatExecute";
        
        internal const string VIEW_TYPE_PAYMENT_EXECUTE = "ViewTypePaymentExecute";
        
        internal const string VIEW_XMLINVOICE_EXECUTE = "ViewXMLInvoiceExecute";
        
        internal const string VIEW_OPENUSERWINDOW_EXECUTE = "ViewOpenUserWindowExecute";
        
        internal const string VIEW_OPENPRICE1PERCVARWINDOW_EXECUTE = "ViewOpenPrice1PercWindowExecute";
        
        internal const string VIEW_OPENPRICE2PERCVARWINDOW_EXECUTE = "ViewOpenPrice2PercWindowExecute";
        
        internal const string VIEW_OPENPRICE1DECRPERCVARWINDOW_EXECUTE = "ViewOpenPrice1DecrPercWindowExecute";
        
        internal const string VIEW_OPENPRICE2DECRPERCVARWINDOW_EXECUTE = "ViewOpenPrice2DecrPercWindowExecute";
        
        internal const string VIEW_OPENPRICE1FIXEDVARWINDOW_EXECUTE = "ViewOpenPrice1FixedWindowExecute";
        
        internal const string VIEW_OPENPRICE2FIXEDVARWINDOW_EXECUTE = "ViewOpenPrice2FixedWindowExecute";
        
        internal const string VIEW_OPENPRICE1DECRFIXEDVARWINDOW_EXECUTE = "ViewOpenPrice1DecrFixedWindowExecute";
        
        internal const string VIEW_OPENPRICE2DECRFIXEDVARWINDOW_EXECUTE = "ViewOpenPrice2DecrFixedWindowExecute";
        
        internal const string VIEW_OPENUNITSUBCATEGORYEDITWINDOW_EXECUTE = "ViewOpenSubCategoryEditWindowExecute";

        internal const string VIEW_OPENUNITSUBCATEGORYADDWINDOW_EXECUTE = "ViewOpenSubCategoryAddWindowExecute";

        internal const string VIEW_OPENUNITSUBCATEGORYWINDOW_EXECUTE = "ViewOpenSubCategoryWindowExecute";

        internal const string VIEW_OPENUNITCATEGORYEDITWINDOW_EXECUTE = "ViewOpenUnitCategoryEditWindowExecute";

        internal const string VIEW_OPENUNITCATEGORYADDWINDOW_EXECUTE = "ViewOpenUnitCategoryAddWindowExecute";

        internal const string VIEW_OPENUNITCATEGORYWINDOW_EXECUTE = "ViewOpenUnitCategoryWindowExecute";

        internal const string VIEW_OPENUNITMEASUREEDITWINDOW_EXECUTE = "ViewOpenUnitMeasureEditWindowExecute";

        internal const string VIEW_OPENUNITMEASUREADDWINDOW_EXECUTE = "ViewOpenUnitMeasureAddWindowExecute";

        internal const string VIEW_OPENUNITMEASUREWINDOW_EXECUTE = "ViewOpenUnitMeasureWindowExecute";
        
        internal const string VIEW_OPENCLIENTWINDOW_EXECUTE = "ViewOpenClientWindowExecute";
        
        internal const string VIEW_EDITINVOICEWINDOW_EXECUTE = "ViewEditInvoiceWindowExecute";
        
        internal const string VIEW_OPENINVOICEWINDOW_EXECUTE = "ViewOpenInvoiceWindowExecute";
        
        internal const string VIEW_OPENSEARCHCLIENTFORINVOICEWINDOW_EXECUTE = "ViewOpenSearchClientForInvoiceWindowExecute";
        
        internal const string VIEW_RAPIDADDCLIENTFORQUOTEWINDOW_EXECUTE = "ViewRapidAddClientForQuoteWindowExecute";
        
        internal const string VIEW_RAPIDADDCLIENTFORINVOICEWINDOW_EXECUTE = "ViewRapidAddClientForInvoiceWindowExecute";
        
        internal const string VIEW_RAPIDADDCLIENTFROMINVOICEWINDOWSELF_EXECUTE = "ViewRapidAddClientFromInvoiceWindowSelfExecute";
        
        internal const string VIEW_DOCUMENTWINDOW_EXECUTE = "ViewDocumentWindowExecute";
        
        internal const string VIEW_STEPSFORXML_EXECUTE = "ViewStepsForXmlExecute";
        
        internal const string VIEW_WEBPAGEFORXMLCHECK_EXECUTE = "ViewWebPageForXmlCheck";

        internal const string VIEW_OPENNEWINVOICEWINDOW_EXECUTE = "ViewOpenNewInvoiceWindowExecute";
        
        internal const string VIEW_PRINT_QUOTE_EXECUTE = "ViewPrintQuoteWindowExecute";
        
        internal const string VIEW_SELECT_INVOICE_TYPE_EXECUTE = "VIEW_SELECT_INVOICE_TYPE_EXECUTE";

        internal const string VIEW_SELECT_NEW_INVOICE_TYPE_CLIENT_EXECUTE = "VIEW_SELECT_NEW_INVOICE_TYPE_CLIENT_EXECUTE";

        internal const string VIEW_OPENNEWINVOICEFROMQUOTEWINDOW_EXECUTE = "ViewOpenNewInvoiceFromQuoteWindowExecute";
        
        internal const string VIEW_OPENNEWPAINVOICECLIENTWINDOW_EXECUTE = "ViewOpenNewPAInvoiceClientWindowExecute";
        
        internal const string VIEW_OPENNEWPAINVOICEFROMQUOTEWINDOW_EXECUTE = "ViewOpenNewPAInvoiceFromQuoteWindowExecute";
        
        internal const string VIEW_OPENNEWPAINVOICEWINDOW_EXECUTE = "ViewOpenNewPAInvoiceWindowExecute";
        
        internal const string VIEW_SEARCH_INVOICE_EXECUTE = "ViewSearchInvoiceExecute";
        
        internal const string VIEW_SEARCH_XMLINVOICE_EXECUTE = "ViewSearchXMLInvoiceExecute";
        
        internal const string VIEW_DOCLEX_EXECUTE = "ViewDocLexExecute";
        
        internal const string TEL_ASS_EXECUTE = "TelAssExecute";
        
        internal const string INLINE_GUIDE_EXECUTE = "InlineGuideExecute";
        
        internal const string VIDEO_EXECUTE = "VideoExecute";
        
        internal const string VIEW_INFO_WINDOW_EXECUTE = "ViewInfoWindowExecute";
        
        internal const string VIEW_OPEN_WINDOW_CAUSE_HELP_EXECUTE = "ViewOpenWindowCauseHelp";
        
        internal const string OPEN_BROWSER_VIEW_LEX_EXECUTE = "OpenBrowserViewLexExecute";
        
        internal const string VIEW_WEBPAGEFORPECSTEP_EXECUTE = "ViewWebPageForPecStepExecute";

        internal const string VIEW_INFO_CUSTOMER = "ViewCustomerInformation";
        
        internal const string VIEW_WELCOMEUCFORXML_EXECUTE = "ViewWelcomeUcForXmlExecute";
        
        internal const string VIEW_USERANDCLIENTUCFORXML_EXECUTE = "ViewUserAndClientUcForXmlExecute";
        
        internal const string VIEW_CONTRACTUCFORXML_EXECUTE = "ViewContractUcForXmlExecute";
        
        internal const string VIEW_OTHERDATAUCFORXML_EXECUTE = "ViewOtherDataUcForXmlExecute";
        
        internal const string VIEW_PAYMENTSUCFORXML_EXECUTE = "ViewPaymentsUcForXmlExecute";
        
        internal const string VIEW_ATTACHUCFORXML_EXECUTE = "ViewAttachUcForXmlExecute";
        
        internal const string VIEW_PRODUCTASSOCIATIONWINDOW_EXECUTE = "ViewProductAssociationWindowExecute";
        
        internal const string VIEW_CLOSERAPIDADDCLIENTAFTERSELECTION_EXECUTE = "ViewCloseRapidAddClientAfterSelectionExecute";
        
        internal const string VIEW_CLOSERAPIDADDCLIENT_EXECUTE = "ViewCloseRapidAddClientExecute";
        
        internal const string VIEW_CLOSERAPIDSEARCHWINDOW_EXECUTE = "ViewCloseRapidSearchWindowExecute";
        
        internal const string VIEW_CLOSEADDCLIENTWINDOW_EXECUTE = "ViewCloseAddClientWindowExecute";
        
        internal const string VIEW_CLOSEUPDATEUSERWINDOW_EXECUTE = "ViewCloseUpdateUserWindowExecute";
        
        internal const string VIEW_CLOSECREATEINVOICEWINDOW_EXECUTE = "ViewCloseCreateInvoiceWindowExecute";
        
        internal const string VIEW_CLOSEXMLPROCEDURE_EXECUTE = "ViewCloseXmlProcedureExecute";
        
        internal const string VIEW_NULL_EXECUTE = "ViewNullExecute";
        
        internal const string VIEW_CLOSEPRODUCTASSOCIATIONWINDOW_EXECUTE = "ViewCloseProductAssociationWindowExecute";
        
        internal const string VIEW_CLOSESTEPSFORXML_EXECUTE = "ViewCloseStepsForXmlExecute";

        internal const string VIEW_CLOSE_SPLASHWINDOW_EXECUTE = "ViewCloseSplashWindowExecute";

        internal const string VIEW_CLOSE_INSERTSERIALWINDOW_EXECUTE = "ViewCloseInsertSerialWindowExecute";

        internal const string VIEW_CLOSE_INFOWINDOW_EXECUTE = "ViewCloseInfoWindowExecute";

        internal const string CLOSE_VIEW_DOCLEX_EXECUTE = "CloseViewDocLex_Execute";
        
        internal const string CLOSE_VIEW_UPDATEINFO_EXECUTE = "CloseViewUpdateInfoExecute";

        internal const string VIEW_CLOSE_WINDOW_CAUSE_HELP_EXECUTE = "ViewCloseWindowCauseHelpExecute";
        
        internal const string PRINT_EXECUTE = "PrintExecute";
        
        internal const string UPDATE_QUOTELINEINFORMATION_EXECUTE = "UpdateQuoteLineInformationExecute";
        
        internal const string UPDATE_INVOICELINEINFORMATION_EXECUTE = "UpdateInvoiceLineInformationExecute";
        
        //--> Viene utilizzata da tutte le viste quindi non va assolutamente rinominata.
        internal const string CONVERTINPD_EXECUTE = "ConvertPdfExecute";
        
        internal const string CONVERTWORD_EXECUTE = "ConvertWordExecute";
        
        internal const string CREATEXML_EXECUTE = "CreateXmlExecute";
        
        internal const string TRANSFERDATA_EXECUTE = "TransferDataExecute";
        
        internal const string RESTOREDATA_EXECUTE = "RestoreDataExecute";

        internal const string SET_CURRENTVALUEINDATAGRID_EXECUTE = "SetCurrentValueInDatagridExecute";

        internal const string UPDATE_DATABASE_EXECUTE = "UpDateDataBaseExecute";

        internal const string NO_UPDATE_DATABASE_WITH_ISCHECKED_EXECUTE = "NoUpDateDataBaseWithIsCheckedExecute";

        internal const string NO_UPDATE_DATABASE_NO_CHECKED_EXECUTE = "NoUpDateDataBaseNoCheckedExecute";
        
        //--> Nomi dei comandi per il caricamento del pdf nella tendina "Fattura"
        //--> Invoice Xml Sch
        internal const string INVOICE_SCH_EXECUTE = "InvoiceSchExecute";

        //--> Invoice Xml technical specification
        internal const string INVOICE_TECHNICAL_SPECIFICATION_EXECUTE = "InvoiceTechnicalSpecificationExecute";

        //--> Stylesheet pdf (trasformazione in tabella)
        internal const string INVOICE_PDF_TABLE_EXECUTE = "InvoicePdfTableExecute";

        //--> Stylesheet excel (trasformazione in tabella)
        internal const string INVOICE_EXL_TABLE_EXECUTE = "InvoiceExlTableExecute";

        //--> Regole business dei campi della fatturazione elettronica
        internal const string INVOICE_SUGGESTIONS_EXECUTE = "InvoiceSuggestionsExecute";

        internal const string REGISTER_EXECUTE = "RegisterExecute";

        ///<summary>
        /// Comando per lo scollegamento di Fatturo dalla Licenza
        ///</summary>
        internal const string DETACH_EXECUTE = "DetachExecute";

        ///<summary>
        /// Comando per l'avvio dell'area di download degli aggiornamenti
        ///</summary>
        internal const string DOWNLOAD_UPDATE_EXECUTE = "DownloadUpdateExecute";

        internal const string DOWNLOAD_AMMINISTRAZIONI_PA_EXECUTE = "DownloadAmministrazioniPaExecute";

        internal const string DOWNLOAD_COD_UFFICI_PA_EXECUTE = "DownloadCodUfficiPaExecute";
        
        private int checkSoftwareResult = 2;

        public string userSerial = "";
        
        public static string userName = "";
        
        public static string userSurname = "";

        public static bool registered = false;
        
        public static bool demo = false;
        
        private static Fatturo.Models.DataClass ctx = new Fatturo.Models.DataClass();
        
        public static TaxCodeLibrary.Classes.TaxCode txCode = new TaxCodeLibrary.Classes.TaxCode();

        private string exePath = "";

        private string updateURL = "";

        private string appVersion = "";

        /// <summary>
        /// Comunicazioni tra classi, non vengono registrati i metodi nel costruttore, possiamo registrarli con ViewModelBase.
        /// </summary>
        private static readonly Fatturo.Utilities.Messenger _messenger = new Fatturo.Utilities.Messenger();

        public App()
        {
            ListenMsn();
            ListenLicenseMsn();
        }

        protected override void OnStartup(System.Windows.StartupEventArgs e) {
            //--> Finché non esiste la finestra principale, la chiusura di splash e dialoghi non termina l'applicazione
            ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;

            RegistryKey myKey = Registry.CurrentUser.OpenSubKey("Software\\Applicazioni RENNOLOR Software\\Fatturo");
            if (myKey == null)
                myKey = Registry.CurrentUser.CreateSubKey("Software\\Applicazioni RENNOLOR Software\\Fatturo");

            int showPub = (int)myKey.GetValue("ShowPub", 0);

            Fatturo.View.Windows.UserWindows.SplashPubblicitarioWindow splashPubblicitario = new Fatturo.View.Windows.UserWindows.SplashPubblicitarioWindow();

            if (showPub == 0)
                splashPubblicitario.ShowDialog();

            //--> Recupero della versione assembly dal file di progetto
            appVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
            appVersion = appVersion.Substring(0, appVersion.LastIndexOf("."));
            
            //--> Recupero del path dell'eseguibile
            exePath = System.Reflection.Assembly.GetExecutingAssembly().Location.ToString().Substring(0, System.Reflection.Assembly.GetExecutingAssembly().Location.ToString().LastIndexOf("\\"));
            
            //--> Recupero del serial number dai settings
            string serial = Fatturo.Properties.Settings.Default.Serial;
            //--> Sei il primo avvio? NO --> recupero i dati da file e lo memorizzo nei settings
            if (String.IsNullOrEmpty(serial))
            {
                if (System.IO.File.Exists(exePath + "\\MyApp\\my.app")) 
                {
                    try 
                    {
                        //--> Esistono i file
                        if (System.IO.Directory.Exists(exePath + "\\MyApp\\")) 
                        {
                            if (System.IO.File.Exists(exePath + "\\MyApp\\my.app"))
                            {
                                //--> Se esistono i file vuol dire che in precedenza è stato inserito un seriale che ha passato la verifica, quindi se inserito, lo ritorna.
                                using (System.IO.StreamReader file = new System.IO.StreamReader(System.IO.File.OpenRead(exePath + "\\MyApp\\my.app")))
                                {
                                    string line;
                                    int lineCount = 0;
                                
                                    while ((line = file.ReadLine()) != null)
                                    {
                                        //--> Recupera la prima riga >> Chiave di licenza
                                        if (lineCount == 0)
                                        {
                                            serial = StringCipher.Decrypt(line, "CIPHER_PASSPHRASE_PLACEHOLDER").Trim();
                                            lineCount++;
                                        }
                                    }
                                }
                                //--> Memorizza il serial number recuperato dal file nelle properties di Fatturo
                                Fatturo.Properties.Settings.Default.Serial = serial;
                                Fatturo.Properties.Settings.Default.Save();
                            }
                            else { throw new System.Exception(); }
                        }
                        else { throw new System.Exception(); }
                    } 
                    catch 
                    { 
                    }
                }
            }

            //--> Qui viene effettuato il controllo.
            // FatturoV2 è l'appName nella tabella di SerialCheck che interscambia con l'applicazione;
            checkSoftwareResult = SerialCheck.SoftwareChecker.checkSoftwareRegistration(exePath, serial, "FatturoV2", appVersion);

            if (checkSoftwareResult == 1) 
            {
                demo = true;
                
                if (Fatturo.Properties.Settings.Default.FirstRun) 
                {
                    //--> Quando è attivo il Demo assiamo la variabile "FirstRunTime"
                    //--> FirstRunTime: Contiene la data di inizio demo
                    Fatturo.Properties.Settings.Default.FirstRunTime = StringCipher.Encrypt(DateTime.Now.ToShortDateString(), "CIPHER_PASSPHRASE_PLACEHOLDER");
                    Fatturo.Properties.Settings.Default.FirstRun = false;
                    //--> Reimposto il contatore dei pdf per toglire l'avviso sul primo pdf creabile nel demo
                    Fatturo.Properties.Settings.Default.PrintCount = StringCipher.Encrypt("0", "CIPHER_PASSPHRASE_PLACEHOLDER");
                    Fatturo.Properties.Settings.Default.Save();
                }

                if (mainWindowViewModel == null)
                    mainWindowViewModel = new Fatturo.ViewModel.MainWindowViewModel();
                mainWindowViewModel.IsActiveLicense = false;
                Start();
            }
            else if (checkSoftwareResult == 2)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("Seriale errato", "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            else if (checkSoftwareResult == 0)
            {
                SetUserDataLicense();
                registered = true;
                if (mainWindowViewModel == null)
                    mainWindowViewModel = new Fatturo.ViewModel.MainWindowViewModel();
                mainWindowViewModel.IsActiveLicense = true;

                string[] update = SerialCheck.SoftwareChecker.checkUpdateDesktop(serial, appVersion, "FatturoV2");

                if (update[0].Equals("0")) //--> nuova versione trovata
                {
                    updateURL = update[1];
                    Fatturo.ViewModel.UpdateViewModel updateModel = new Fatturo.ViewModel.UpdateViewModel();
                    updateWin = new Fatturo.View.Windows.UpdateDownload();
                    updateWin.DataContext = updateModel;
                    updateWin.ShowDialog();
                }
                else if (update[0].Equals("1")) //--> nessuna nuova versione trovata
                {
                    Start();
                }
                else if (update[0].Equals("2")) //--> errore di qualche tipo (non di connessione)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show(update[1], "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    base.Shutdown();
                }
                else if (update[0].Equals("3")) //--> errore di connessione
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("Connessione non disponibile. Non è possibile scaricare gli aggiornamenti.", "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    Start();
                }
            }
            splashPubblicitario.Close();
            //--> Nessuna finestra principale (seriale errato, aggiornamento rifiutato): l'applicazione termina
            if (m_cMainWnd == null)
                base.Shutdown();
        }

        private void LicenseDataProcessing(string[] licenseData, string serial, System.Windows.StartupEventArgs e) {
            if (licenseData[0].Equals("0")) 
            {
                Fatturo.Properties.Settings.Default.UserName = licenseData[1];
                Fatturo.Properties.Settings.Default.UserSurname = licenseData[2];
                Fatturo.Properties.Settings.Default.Serial = serial;
                Fatturo.Properties.Settings.Default.Save();
                
                userName = licenseData[1];
                userSurname = licenseData[2];
                registered = true;

                if (mainWindowViewModel == null)
                    mainWindowViewModel = new Fatturo.ViewModel.MainWindowViewModel();
                mainWindowViewModel.IsActiveLicense = true;

                demo = false;
                mainWindowViewModel.OnPropertyChanged("CurrentUser");

                DevExpress.Xpf.Core.DXMessageBox.Show("Attivazione completata com successo", "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                
                if (m_cMainWnd == null)
                    Start();
            }
            else if (licenseData[0].Equals("1")) 
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("Errore. Seriale già utilizzato.", "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            else if (licenseData[0].Equals("2")) 
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(licenseData[1], "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            else if (licenseData[0].Equals("3")) 
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("Connessione non disponibile. Non è possibile procedere alla registrazione di Fatturo.", "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            else if (licenseData[0].Equals("4")) {
                DevExpress.Xpf.Core.DXMessageBox.Show("Operazione non gestita dal server. Seriale non corretto", "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private void Start() {
            splash = new Fatturo.View.Windows.UserWindows.SplashWindow();
            splash.Show();
            //--> Salvataggio settaggio Culture di sistema per le textbox
            System.Windows.FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(System.Windows.FrameworkElement),
                    new System.Windows.FrameworkPropertyMetadata(System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));
            Fatturo.MainWindow mainWindow = new Fatturo.MainWindow();
            mainWindow.LoadAmministrazioni();
            mainWindow.LoadDipartimenti();
            if (mainWindowViewModel == null)
                mainWindowViewModel = new Fatturo.ViewModel.MainWindowViewModel();
            mainWindow.DataContext = this.mainWindowViewModel;
            mainWindow.Show();
            m_cMainWnd = mainWindow;
            MainWindow = mainWindow;
            ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose;
            
            splash.Close();
            mainWindow.OfferDatabaseUpdate();
            
            var invoicelinesToRemove = Context.InvoiceLines.Where(x => x.Invoice == null).ToList();  
            var quotelinesToRemove = Context.QuoteLines.Where(x => x.Parent == null).ToList();
            Context.Set<InvoiceLine>().RemoveRange(invoicelinesToRemove);
            Context.Set<QuoteLine>().RemoveRange(quotelinesToRemove);
        }

        /// <summary>
        /// Listener dell'applicazion, per comunicare con tra view e viewModel
        /// </summary>
        public void ListenMsn() {
            //--> Chiude la Window della registrazione
            Msn.Register(VIEW_CLOSE_INSERTSERIALWINDOW_EXECUTE, new System.Action(() => {
                try
                {
                    if ((serialWin != null))
                    {
                        serialWin.Close();
                    }
                }
                catch (System.Exception ex)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                return;
            }));

            //--> chiude la finestra di dialogo per la richiesta di aggiornamento
            Msn.Register(CLOSE_VIEW_UPDATEINFO_EXECUTE, new System.Action(() => {
                try
                {
                    if ((updateWin != null))
                    {
                        updateWin.Close();
                        Start();
                    }
                }
                catch (System.Exception ex)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                return;
            }));
            
            //--> Apre la pagina di download dell'aggiornamento e chiude l'applicazione
            Msn.Register(DOWNLOAD_UPDATE_EXECUTE, new System.Action(() => {
                try
                {
                    System.Diagnostics.Process.Start(updateURL);
                    System.Windows.Application.Current.Shutdown();
                }
                catch (System.Exception ex)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                return;
            }));
        }
        /// <summary>
        /// Listener della licenza: attivazione con il seriale inserito e svincolo del seriale.
        /// </summary>
        private void ListenLicenseMsn() {
            //--> Apre la finestra del seriale e, confermato un seriale, lo registra
            Msn.Register(REGISTER_EXECUTE, new System.Action(() => {
                try
                {
                    Fatturo.ViewModel.InsertSerialViewModel serialModel = new Fatturo.ViewModel.InsertSerialViewModel();
                    serialWin = new Fatturo.View.Windows.UserWindows.InsertSerialWindow();
                    serialWin.DataContext = serialModel;
                    serialWin.Owner = m_cMainWnd;
                    serialWin.ShowDialog();

                    if (!String.IsNullOrEmpty(serialModel.SerialCodeConfirm))
                    {
                        string[] licenseData = SerialCheck.SoftwareChecker.RegisterSoftware(exePath, serialModel.SerialCodeConfirm, "FatturoV2", appVersion);
                        LicenseDataProcessing(licenseData, serialModel.SerialCodeConfirm, null);
                    }
                }
                catch (System.Exception ex)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }));

            //--> Svincola il seriale da questa macchina: Fatturo torna in versione demo
            Msn.Register(DETACH_EXECUTE, new System.Action(() => {
                try
                {
                    int detachResult = SerialCheck.SoftwareChecker.DetachSerial(Fatturo.Properties.Settings.Default.Serial, "FatturoV2", exePath);
                    if (detachResult == 0)
                    {
                        Fatturo.Properties.Settings.Default.Serial = "";
                        Fatturo.Properties.Settings.Default.Save();
                        registered = false;
                        demo = true;
                        mainWindowViewModel.IsActiveLicense = false;
                        mainWindowViewModel.OnPropertyChanged("CurrentUser");
                        DevExpress.Xpf.Core.DXMessageBox.Show("Seriale svincolato. Fatturo è ora in versione demo.", "Fatturo", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }
                    else if (detachResult == 3)
                    {
                        DevExpress.Xpf.Core.DXMessageBox.Show("Connessione non disponibile. Non è possibile svincolare il seriale.", "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                    else
                    {
                        DevExpress.Xpf.Core.DXMessageBox.Show("Non è stato possibile svincolare il seriale.", "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                }
                catch (System.Exception ex)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }));
        }

        /// <summary>
        /// Al caricamento dell'applicazione aggiorno il tema.
        /// </summary>
        /// <param name="sender">Oggetto generico</param>
        /// <param name="e">Argomenti all'avvio dell'applicazione</param>
        private void OnAppStartup_UpdateThemeName(object sender, System.Windows.StartupEventArgs e) 
        {
            DevExpress.Xpf.Core.ApplicationThemeHelper.UpdateApplicationThemeName();
        }

        private void SetUserDataLicense()
        {
            //--> Se esistono i file vuol dire che in precedenza è stato inserito un seriale che ha passato la verifica, quindi se inserito, lo ritorna.
            if (System.IO.File.Exists(exePath + "\\MyApp\\my.app"))
            {
                try
                {
                    //--> Esistono i file
                    if (System.IO.Directory.Exists(exePath + "\\MyApp\\"))
                    {
                        if (System.IO.File.Exists(exePath + "\\MyApp\\my.app"))
                        {
                            using (System.IO.StreamReader file = new System.IO.StreamReader(System.IO.File.OpenRead(exePath + "\\MyApp\\my.app")))
                            {
                                string line;
                                int lineCount = 0;
                                while ((line = file.ReadLine()) != null)
                                {
                                    //--> Recupera la seconda riga >> Nome utente
                                    if (lineCount == 1)
                                    {
                                        userName = StringCipher.Decrypt(line, "CIPHER_PASSPHRASE_PLACEHOLDER");
                                    }
                                    //--> Recupera la terza riga >> Cognome utente
                                    else if (lineCount == 2)
                                    {
                                        userSurname = StringCipher.Decrypt(line, "CIPHER_PASSPHRASE_PLACEHOLDER");
                                    }
                                    lineCount++;
                                }
                            }
                        }
                        else { throw new System.Exception(); }
                    }
                    else { throw new System.Exception(); }
                }
                catch
                { ; }
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            this.Startup += new System.Windows.StartupEventHandler(this.OnAppStartup_UpdateThemeName);
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.STAThreadAttribute()]
        public static void Main() {
            Fatturo.App app = new Fatturo.App();
            app.InitializeComponent();
            
            app.Run();
        }
    }
}
