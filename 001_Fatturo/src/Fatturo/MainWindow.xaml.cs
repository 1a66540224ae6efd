/*
 * Code-behind of the main window: it turns named application messages into page navigation, modal
 * dialogs and data operations. The constructor builds one view model per area, and every page or
 * dialog opened later is bound to that same instance, so selections and lists survive moving
 * between pages. ListenMsn registers a handler for each message on App.Msn, and some handlers
 * notify other messages in turn: printing leads to the document window, a discount change leads to
 * quote recalculation. A dialog that can be closed by message is kept in a field while it is shown
 * modally, so the matching close message can reach it. A new invoice gets its client or source
 * quote through two fields that NewInvoice sets and clears around the invoice command, and
 * OpenInvoiceWindow reads them. Database import, backup and restore, PA list downloads and product
 * price changes are handled here as well.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Fatturo.Classes;
using Fatturo.Models;
using Fatturo.Utilities;
using Fatturo.View.Pages;
using Fatturo.View.Pages.ClientsPages;
using Fatturo.View.Pages.InvoicePages;
using Fatturo.View.Pages.PaymentPage;
using Fatturo.View.Pages.ProductPage;
using Fatturo.View.Pages.QuotePage;
using Fatturo.View.Pages.VatPages;
using Fatturo.View.Windows;
using Fatturo.View.Windows.Category;
using Fatturo.View.Windows.ClientsWindows;
using Fatturo.View.Windows.HelpWindows;
using Fatturo.View.Windows.InvoicesWindows;
using Fatturo.View.Windows.InvoicesWindows.XMLCreation;
using Fatturo.View.Windows.InvoicesWindows.XMLCreation.UC;
using Fatturo.View.Windows.ProductsWindow;
using Fatturo.View.Windows.SubCategory;
using Fatturo.View.Windows.UnitMeasure;
using Fatturo.View.Windows.UserWindows;
using Fatturo.ViewModel;
using Microsoft.Win32;

namespace Fatturo
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml (DataContext MainWindowViewModel, impostato da App).
    /// Tiene i view model condivisi da pagine e finestre.
    /// </summary>
    public partial class MainWindow : DXWindow
    {
        #region View model

        /// <summary>
        /// Public and created once in the constructor. Every ShowPage call builds a new page but
        /// passes it one of these instances, so a detail page shows whatever Selection the list
        /// page left behind.
        /// </summary>
        public UserViewModel userViewModel;
        public ClientViewModel clientViewModel;
        public QuoteViewModel m_cQuoteVm;
        public ProductViewModel m_cProductVm;
        public InvoiceViewModel m_cInvoiceVm;
        public VatViewModel m_cVatVm;
        public PaymentViewModel m_cPaymentVm;
        public CategoryViewModel m_cCategoryVm;
        public SubCategoryViewModel m_cSubCategoryVm;
        public UnitMeasureViewModel m_cUnitMeasureVm;

        /// <summary>
        /// Percorso dell'ultima fattura PA salvata in XML.
        /// </summary>
        public string CurInvoicePa;

        /// <summary>
        /// Each field holds a dialog while ShowDialog runs, so the matching close handler can call
        /// Close on it from the dialog's own commands. Most handlers reset the field to null when
        /// ShowDialog returns, but the user, document-law and info windows keep their last
        /// reference.
        /// </summary>
        private UpdateUserWindow m_cUpdateUserWnd;
        private AddClientWindow m_cAddClientWnd;
        private RapidSearchClientWindow m_cRapidSearchWnd;
        private RapidAddClientWindow m_cRapidAddClientWnd;
        private CreateInvoiceWindow m_cCreateInvoiceWnd;
        private DocLexWindow m_cDocLexWnd;
        private InfoWindow m_cInfoWnd;
        private UpdateDatabaseWindow m_cUpdateDbWnd;
        /// <summary>
        /// Built anew by CreateXmlExecute and reused by the association, cause-help and steps
        /// windows. The association handler calls UpdateAvailableLines on it, so that message needs
        /// CreateXmlExecute to have run first.
        /// </summary>
        private XMLCreationViewModel m_cXmlVm;
        private XMLMainWindow m_cXmlMainWnd;
        private AssociateLineWindow m_cAssociateLineWnd;
        private CauseHelpWindow m_cCauseHelpWnd;
        private StepsForXMLWindow m_cStepsForXmlWnd;

        /// <summary>
        /// Chiave del registro dove App legge ShowPub; NoUpdateDb=1 vuol dire "non chiedere più".
        /// </summary>
        private const string REGISTRY_KEY = "Software\\Applicazioni RENNOLOR Software\\Fatturo";

        /// <summary>
        /// Cliente e preventivo da cui nasce la prossima fattura nuova (vedi NewInvoice).
        /// </summary>
        private Client m_cInvoiceForClient;
        private Quote m_cInvoiceFromQuote;

        /// <summary>
        /// Percorso dell'ultimo documento Word stampato (fattura o preventivo).
        /// </summary>
        private string m_csPrintedDocument;

        #endregion

        #region Costruttori

        /// <summary>
        /// InitializeComponent runs first so that m_cFrame exists before its Navigated event is
        /// hooked. ListenMsn comes last. Its lambdas read the view model fields only when a message
        /// arrives, and by then they are all assigned.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            userViewModel = new UserViewModel();
            clientViewModel = new ClientViewModel();
            m_cQuoteVm = new QuoteViewModel();
            m_cProductVm = new ProductViewModel();
            m_cInvoiceVm = new InvoiceViewModel();
            m_cVatVm = new VatViewModel();
            m_cPaymentVm = new PaymentViewModel();
            m_cCategoryVm = new CategoryViewModel();
            m_cSubCategoryVm = new SubCategoryViewModel();
            m_cUnitMeasureVm = new UnitMeasureViewModel();
            // Le pagine non tornano indietro: il frame non tiene le pagine già chiuse
            m_cFrame.Navigated += (sender, e) => { while (m_cFrame.CanGoBack) m_cFrame.RemoveBackEntry(); };
            // Handlers are registered here and nowhere else, once for each MainWindow that is
            // constructed.
            ListenMsn();
        }

        #endregion

        #region Listener

        /// <summary>
        /// Cast again on every access rather than cached, so it follows any later change of
        /// DataContext. Only the PA download status setters use it.
        /// </summary>
        private MainWindowViewModel MainVm
        {
            get { return (MainWindowViewModel)DataContext; }
        }

        /// <summary>
        /// Mostra la pagina nel frame, con il view model della finestra principale come DataContext.
        /// </summary>
        private void ShowPage(Page page, object viewModel)
        {
            // DataContext is assigned before Navigate so the new page binds to the shared view
            // model from its first load. SignInvoicePage and ViewNull receive null here.
            page.DataContext = viewModel;
            m_cFrame.Navigate(page);
        }

        /// <summary>
        /// Elenco fatture (normali o PA) filtrato sul cliente selezionato nella pagina clienti.
        /// </summary>
        private void ShowClientInvoices(bool isPa)
        {
            // IsPa is set before the search so that the selected client's filter applies to the
            // chosen invoice type (normal or PA). The page is then shown on the filtered view
            // model.
            m_cInvoiceVm.IsPa = isPa;
            m_cInvoiceVm.SearchInvoiceByComboBox.Execute(clientViewModel.Selection);
            ShowPage(new InvoiceManagerPage(), m_cInvoiceVm);
        }

        private void ListenMsn()
        {
            #region Pagine

            // The "Info" variants show a detail page on the same view model as their list page, so
            // they rely on the list having set Selection.
            App.Msn.Register("ViewClientExecute", () => ShowPage(new ClientManagerPage(), clientViewModel));
            App.Msn.Register("ViewCustomerInformation", () => ShowPage(new ClientPage(), clientViewModel));
            App.Msn.Register("ViewProductExecute", () => ShowPage(new ProductManagerPage(), m_cProductVm));
            App.Msn.Register("ViewInfoProductExecute", () => ShowPage(new ProductPage(), m_cProductVm));
            App.Msn.Register("ViewQuoteExecute", () => ShowPage(new QuoteManagerPage(), m_cQuoteVm));
            // Shows the quote already in m_cQuoteVm.Selection. The edit message below first copies
            // the client page's CurQuote into Selection, so a quote chosen on the client page
            // opens.
            App.Msn.Register("ViewInfoQuoteExecute", OpenQuotePage);
            App.Msn.Register("ViewEditQuoteExecute", () =>
            {
                m_cQuoteVm.Selection = clientViewModel.CurQuote;
                OpenQuotePage();
            });
            // The two invoice-list messages differ only in the IsPa flag they set before showing
            // the same page.
            App.Msn.Register("ViewInvoiceExecute", () =>
            {
                m_cInvoiceVm.IsPa = false;
                ShowPage(new InvoiceManagerPage(), m_cInvoiceVm);
            });
            App.Msn.Register("ViewXMLInvoiceExecute", () =>
            {
                m_cInvoiceVm.IsPa = true;
                ShowPage(new InvoiceManagerPage(), m_cInvoiceVm);
            });
            // The search variants filter on clientViewModel.Selection. See ShowClientInvoices.
            App.Msn.Register("ViewSearchInvoiceExecute", () => ShowClientInvoices(false));
            App.Msn.Register("ViewSearchXMLInvoiceExecute", () => ShowClientInvoices(true));
            App.Msn.Register("ViewVatExecute", () => ShowPage(new VatManagerPage(), m_cVatVm));
            App.Msn.Register("ViewInfoVatExecute", () => ShowPage(new VatPage(), m_cVatVm));
            App.Msn.Register("ViewTypePaymentExecute", () => ShowPage(new PaymentManagerPage(), m_cPaymentVm));
            App.Msn.Register("ViewInfoTypPaymentExecute", () => ShowPage(new PaymentPage(), m_cPaymentVm));
            App.Msn.Register("ViewNullExecute", () => ShowPage(new ViewNull(), null));

            #endregion

            #region Dati utente

            App.Msn.Register("ViewOpenUserWindowExecute", () =>
            {
                // Modal: the handler returns only after the window closes, usually through
                // ViewCloseUpdateUserWindowExecute.
                m_cUpdateUserWnd = new UpdateUserWindow();
                m_cUpdateUserWnd.DataContext = userViewModel;
                m_cUpdateUserWnd.Owner = this;
                m_cUpdateUserWnd.ShowDialog();
            });
            // Runs while the dialog's ShowDialog is still on the stack. Close ends that modal loop
            // and returns control to the opening handler.
            App.Msn.Register("ViewCloseUpdateUserWindowExecute", () =>
            {
                if (m_cUpdateUserWnd != null)
                {
                    m_cUpdateUserWnd.Close();
                }
            });

            #endregion

            #region Clienti

            App.Msn.Register("ViewOpenClientWindowExecute", () =>
            {
                // Selection is replaced with a blank Client before the window binds, so the form
                // starts empty instead of showing the client currently selected. The new Client is
                // not added to App.Context here.
                clientViewModel.Selection = new Client();
                m_cAddClientWnd = new AddClientWindow();
                m_cAddClientWnd.DataContext = clientViewModel;
                m_cAddClientWnd.Owner = this;
                m_cAddClientWnd.ShowDialog();
            });
            App.Msn.Register("ViewCloseAddClientWindowExecute", () =>
            {
                if (m_cAddClientWnd != null)
                {
                    m_cAddClientWnd.Close();
                    // Cleared here because the opening handler does not reset the field after
                    // ShowDialog.
                    m_cAddClientWnd = null;
                }
            });

            #endregion

            #region Prodotti

            App.Msn.Register("ViewDuplicateProductExecute", () =>
            {
                // The copy is added to App.Context but not saved. It becomes the Selection, so the
                // product page edits the copy, and it stays pending until some later SaveChanges.
                Product copy = m_cProductVm.Selection.Clone();
                App.Context.Products.Add(copy);
                m_cProductVm.Selection = copy;
                ShowPage(new ProductPage(), m_cProductVm);
            });
            // Arguments are (price 1?, increase?, percentage?). For example,
            // ViewOpenPrice2DecrFixedWindowExecute maps to (false, false, false): price 2 lowered
            // by a fixed amount.
            App.Msn.Register("ViewOpenPrice1PercWindowExecute", () => ChangePrice(true, true, true));
            App.Msn.Register("ViewOpenPrice2PercWindowExecute", () => ChangePrice(false, true, true));
            App.Msn.Register("ViewOpenPrice1DecrPercWindowExecute", () => ChangePrice(true, false, true));
            App.Msn.Register("ViewOpenPrice2DecrPercWindowExecute", () => ChangePrice(false, false, true));
            App.Msn.Register("ViewOpenPrice1FixedWindowExecute", () => ChangePrice(true, true, false));
            App.Msn.Register("ViewOpenPrice2FixedWindowExecute", () => ChangePrice(false, true, false));
            App.Msn.Register("ViewOpenPrice1DecrFixedWindowExecute", () => ChangePrice(true, false, false));
            App.Msn.Register("ViewOpenPrice2DecrFixedWindowExecute", () => ChangePrice(false, false, false));

            #endregion

            #region Categorie, sottocategorie, unità di misura

            // Each table has three messages: a list window, an add dialog that creates a new
            // entity from the typed name, and an edit dialog that renames the current Selection in
            // place. The edit variants need a non-null Selection.
            App.Msn.Register("ViewOpenSubCategoryWindowExecute", () => ShowLookupWindow(new CSubCategoryWindow(), m_cSubCategoryVm));
            App.Msn.Register("ViewOpenSubCategoryAddWindowExecute", () =>
            {
                CSubCategoryGestWindow dlg = new CSubCategoryGestWindow();
                // For an add, current is null, so the editor starts empty, and apply adds a new
                // SubCategory to App.Context before EditLookup saves.
                EditLookup(dlg, dlg.m_cVariation, null, name => App.Context.SubCategories.Add(new SubCategory() { Description = name }), m_cSubCategoryVm.UpdateListSubCategories);
            });
            App.Msn.Register("ViewOpenSubCategoryEditWindowExecute", () =>
            {
                CSubCategoryGestWindow dlg = new CSubCategoryGestWindow();
                EditLookup(dlg, dlg.m_cVariation, m_cSubCategoryVm.Selection.Description, name => m_cSubCategoryVm.Selection.Description = name, m_cSubCategoryVm.UpdateListSubCategories);
            });
            App.Msn.Register("ViewOpenUnitCategoryWindowExecute", () => ShowLookupWindow(new CCategoryWindow(), m_cCategoryVm));
            App.Msn.Register("ViewOpenUnitCategoryAddWindowExecute", () =>
            {
                CCategoryGestWindow dlg = new CCategoryGestWindow();
                EditLookup(dlg, dlg.m_cVariation, null, name => App.Context.Categories.Add(new Category() { Description = name }), m_cCategoryVm.UpdateListCategories);
            });
            App.Msn.Register("ViewOpenUnitCategoryEditWindowExecute", () =>
            {
                CCategoryGestWindow dlg = new CCategoryGestWindow();
                EditLookup(dlg, dlg.m_cVariation, m_cCategoryVm.Selection.Description, name => m_cCategoryVm.Selection.Description = name, m_cCategoryVm.UpdateListCategories);
            });
            App.Msn.Register("ViewOpenUnitMeasureWindowExecute", () => ShowLookupWindow(new CUnitMeasureWindow(), m_cUnitMeasureVm));
            App.Msn.Register("ViewOpenUnitMeasureAddWindowExecute", () =>
            {
                CUnitMeasureGestWindow dlg = new CUnitMeasureGestWindow();
                EditLookup(dlg, dlg.m_cVariation, null, name => App.Context.Measurements.Add(new Measurement() { Description = name }), m_cUnitMeasureVm.UpdateListMeasurements);
            });
            App.Msn.Register("ViewOpenUnitMeasureEditWindowExecute", () =>
            {
                CUnitMeasureGestWindow dlg = new CUnitMeasureGestWindow();
                EditLookup(dlg, dlg.m_cVariation, m_cUnitMeasureVm.Selection.Description, name => m_cUnitMeasureVm.Selection.Description = name, m_cUnitMeasureVm.UpdateListMeasurements);
            });

            #endregion

            #region Preventivi

            // The steps always run in this order on one Calculus built from the user view model,
            // and the invoice handler uses the same order. With no quote selected the handler does
            // nothing, so it can be notified at any time.
            App.Msn.Register("UpdateQuoteLineInformationExecute", () =>
            {
                Quote quote = m_cQuoteVm != null ? m_cQuoteVm.Selection : null;
                if (quote == null)
                {
                    return;
                }
                Calculus calculus = new Calculus(userViewModel);
                calculus.CalculateSingleLineTotal(quote);
                calculus.CalculateExpenses(quote);
                calculus.CalculateAllRows(quote);
                calculus.CalculateInsurance(quote);
                calculus.CalculateHolding(quote);
            });
            App.Msn.Register("ViewImportProductExecute", () =>
            {
                CImportProductWindow dlg = new CImportProductWindow();
                dlg.DataContext = m_cProductVm;
                dlg.Owner = this;
                // Nothing happens when the dialog is cancelled or when the selected grid item is
                // not a Product.
                Product product = dlg.ShowDialog() == true ? dlg.ProductDataGrid.SelectedItem as Product : null;
                if (product == null)
                {
                    return;
                }
                // With no quote line selected, a new line is appended to the selected quote and
                // selected, so an import always fills exactly one line. This needs
                // m_cQuoteVm.Selection to be non-null.
                QuoteLine line = m_cQuoteVm.SelectedQuoteLine;
                if (line == null)
                {
                    line = new QuoteLine();
                    m_cQuoteVm.Selection.QuoteLines.Add(line);
                    m_cQuoteVm.SelectedQuoteLine = line;
                }
                line.Code = product.Code;
                line.Description = product.Description;
                // Only price 1 is imported, converted from double to decimal. The unit text is
                // null when the product has no measurement type. Unlike the discount handler, this
                // one does not notify a recalculation.
                line.ElementPrice = Convert.ToDecimal(product.Price1);
                line.UnitMeasure = product.MeasurementType != null ? product.MeasurementType.Description : null;
                line.VAT = product.VatType;
            });
            App.Msn.Register("ViewDiscountExecute", () =>
            {
                // With no selected line the dialog is not shown at all.
                QuoteLine line = m_cQuoteVm.SelectedQuoteLine;
                if (line == null)
                {
                    return;
                }
                CDiscountWindow dlg = new CDiscountWindow();
                dlg.Owner = this;
                // The editor starts at the line's current discount.
                dlg.m_cDiscount.EditValue = line.Discount;
                if (dlg.ShowDialog() == true)
                {
                    try
                    {
                        // The discount is assigned only after the conversion succeeds, so invalid
                        // text leaves the line unchanged and shows the message. A null EditValue
                        // converts to 0, which clears the discount.
                        line.Discount = Convert.ToDouble(dlg.m_cDiscount.EditValue);
                        App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute");
                    }
                    catch (Exception ex)
                    {
                        DXMessageBox.Show("Sconto non valido.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            });
            App.Msn.Register("ViewRapidAddClientForQuoteWindowExecute", () =>
            {
                // The search window binds to the client view model's list. The chosen Client is
                // converted into an InvClient for the quote, and only when a quote is open.
                Client client = PickClient(clientViewModel);
                if (client != null && m_cQuoteVm.Selection != null)
                {
                    m_cQuoteVm.Selection.Client = InvClient.FromClient(client);
                }
            });
            // PrintQuote returns the saved document path, or null. ShowPrintedDocument ignores
            // null.
            App.Msn.Register("ViewPrintQuoteWindowExecute", () => ShowPrintedDocument(new PrintQuotes().PrintQuote(m_cQuoteVm, userViewModel)));

            #endregion

            #region Fatture

            App.Msn.Register("ViewOpenInvoiceWindowExecute", OpenInvoiceWindow);
            App.Msn.Register("ViewOpenNewPAInvoiceWindowExecute", () =>
            {
                // IsPa is forced to true only for the duration of the command, so it creates a PA
                // invoice. For example, a list showing normal invoices (false) becomes true during
                // the command and false again afterwards.
                bool bListIsPa = m_cInvoiceVm.IsPa;
                m_cInvoiceVm.IsPa = true;
                m_cInvoiceVm.AddNewCommand.Execute(null);
                // Chiusa la finestra, l'elenco torna al suo tipo
                m_cInvoiceVm.IsPa = bListIsPa;
            });
            App.Msn.Register("ViewEditInvoiceWindowExecute", () =>
            {
                // An invoice picked on the client page becomes the invoice view model's Selection
                // before the window opens.
                m_cInvoiceVm.Selection = clientViewModel.CurInvoice;
                OpenInvoiceWindow();
            });
            App.Msn.Register("ViewCloseCreateInvoiceWindowExecute", () =>
            {
                if (m_cCreateInvoiceWnd != null)
                {
                    m_cCreateInvoiceWnd.Close();
                }
            });
            App.Msn.Register("ViewOpenSearchClientForInvoiceWindowExecute", () =>
            {
                // Here the search window binds to the invoice view model, and the chosen Client
                // becomes the invoice client.
                Client client = PickClient(m_cInvoiceVm);
                if (client != null)
                {
                    m_cInvoiceVm.ClientForInvoice = InvClient.FromClient(client);
                }
            });
            App.Msn.Register("ViewCloseRapidSearchWindowExecute", () =>
            {
                if (m_cRapidSearchWnd != null)
                {
                    m_cRapidSearchWnd.Close();
                }
            });
            App.Msn.Register("ViewRapidAddClientFromInvoiceWindowSelfExecute", () =>
            {
                // NewClient is cleared first, so the close-after-selection message sees only a
                // client chosen in this dialog.
                m_cInvoiceVm.NewClient = null;
                m_cRapidAddClientWnd = new RapidAddClientWindow();
                m_cRapidAddClientWnd.DataContext = m_cInvoiceVm;
                m_cRapidAddClientWnd.Owner = this;
                m_cRapidAddClientWnd.ShowDialog();
                m_cRapidAddClientWnd = null;
            });
            App.Msn.Register("ViewCloseRapidAddClientExecute", () =>
            {
                if (m_cRapidAddClientWnd != null)
                {
                    m_cRapidAddClientWnd.Close();
                }
            });
            App.Msn.Register("ViewCloseRapidAddClientAfterSelectionExecute", () =>
            {
                // Il cliente scelto nell'elenco diventa il cliente della fattura
                if (m_cInvoiceVm.NewClient != null)
                {
                    // The client is converted to an InvClient for the invoice, then NewClient is
                    // cleared so a later close does not apply it again.
                    m_cInvoiceVm.ClientForInvoice = InvClient.FromClient(m_cInvoiceVm.NewClient);
                    m_cInvoiceVm.NewClient = null;
                }
                if (m_cRapidAddClientWnd != null)
                {
                    m_cRapidAddClientWnd.Close();
                }
            });
            App.Msn.Register("UpdateInvoiceLineInformationExecute", () =>
            {
                // Same steps and order as the quote recalculation, applied to the selected
                // invoice. It does nothing when no invoice is selected.
                Invoice invoice = m_cInvoiceVm != null ? m_cInvoiceVm.Selection : null;
                if (invoice == null)
                {
                    return;
                }
                Calculus calculus = new Calculus(userViewModel);
                calculus.CalculateSingleLineTotal(invoice);
                calculus.CalculateExpenses(invoice);
                calculus.CalculateAllRows(invoice);
                calculus.CalculateInsurance(invoice);
                calculus.CalculateHolding(invoice);
            });
            // Print.PrintInvoice returns a path or null, and ShowPrintedDocument handles both.
            App.Msn.Register("PrintExecute", () => ShowPrintedDocument(new Print().PrintInvoice(m_cInvoiceVm, userViewModel)));
            App.Msn.Register("VIEW_SELECT_INVOICE_TYPE_EXECUTE", () =>
            {
                // Il preventivo aperto nella pagina preventivo, o quello scelto nella pagina cliente
                Quote quote = m_cFrame.Content is QuotePage ? m_cQuoteVm.Selection : clientViewModel.CurQuote;
                // The type is asked even when no quote was found. In that case, or when the choice
                // is cancelled, nothing is created.
                bool? isPa = AskInvoiceType();
                if (isPa.HasValue && quote != null)
                {
                    NewInvoice(isPa.Value, null, quote);
                }
            });
            App.Msn.Register("VIEW_SELECT_NEW_INVOICE_TYPE_CLIENT_EXECUTE", () =>
            {
                // clientViewModel.Selection may be null. NewInvoice then passes no client, and
                // OpenInvoiceWindow leaves ClientForInvoice alone.
                bool? isPa = AskInvoiceType();
                if (isPa.HasValue)
                {
                    NewInvoice(isPa.Value, clientViewModel.Selection, null);
                }
            });

            #endregion

            #region Fattura elettronica

            App.Msn.Register("CreateXmlExecute", () =>
            {
                // Each run gets a fresh XMLCreationViewModel built from the selected invoice and
                // the main user. The window's owner is the invoice window when the run starts from
                // inside it, otherwise the main window.
                m_cXmlVm = new XMLCreationViewModel(m_cInvoiceVm.Selection, userViewModel.MainUser);
                m_cXmlMainWnd = new XMLMainWindow();
                m_cXmlMainWnd.DataContext = m_cXmlVm;
                m_cXmlMainWnd.Owner = (Window)m_cCreateInvoiceWnd ?? this;
                // Every step message replaces m_cStep.Content in this same window, starting from
                // the welcome control.
                m_cXmlMainWnd.m_cStep.Content = new WelcomeUserControl();
                m_cXmlMainWnd.ShowDialog();
                // Cleared after closing. The step messages below dereference m_cXmlMainWnd, so
                // they must only arrive while the XML window is open.
                m_cXmlMainWnd = null;
            });
            App.Msn.Register("ViewWelcomeUcForXmlExecute", () => m_cXmlMainWnd.m_cStep.Content = new WelcomeUserControl());
            App.Msn.Register("ViewUserAndClientUcForXmlExecute", () => m_cXmlMainWnd.m_cStep.Content = new UserAndClientUserControl());
            App.Msn.Register("ViewContractUcForXmlExecute", () => m_cXmlMainWnd.m_cStep.Content = new ContractUserControl());
            App.Msn.Register("ViewOtherDataUcForXmlExecute", () => m_cXmlMainWnd.m_cStep.Content = new OtherDataUserControl());
            App.Msn.Register("ViewPaymentsUcForXmlExecute", () => m_cXmlMainWnd.m_cStep.Content = new PaymentsUserControl());
            App.Msn.Register("ViewAttachUcForXmlExecute", () => m_cXmlMainWnd.m_cStep.Content = new AttachUserControl());
            App.Msn.Register("ViewCloseXmlProcedureExecute", () =>
            {
                if (m_cXmlMainWnd != null)
                {
                    m_cXmlMainWnd.Close();
                }
            });
            App.Msn.Register("ViewProductAssociationWindowExecute", () =>
            {
                // The available lines are refreshed before the window binds, so the association
                // list reflects the current invoice lines.
                m_cXmlVm.UpdateAvailableLines();
                m_cAssociateLineWnd = new AssociateLineWindow();
                m_cAssociateLineWnd.DataContext = m_cXmlVm;
                m_cAssociateLineWnd.Owner = m_cXmlMainWnd;
                m_cAssociateLineWnd.ShowDialog();
                m_cAssociateLineWnd = null;
            });
            App.Msn.Register("ViewCloseProductAssociationWindowExecute", () =>
            {
                if (m_cAssociateLineWnd != null)
                {
                    m_cAssociateLineWnd.Close();
                }
            });
            App.Msn.Register("ViewOpenWindowCauseHelp", () =>
            {
                // Owned by the XML window and bound to the current XML view model.
                m_cCauseHelpWnd = new CauseHelpWindow();
                m_cCauseHelpWnd.DataContext = m_cXmlVm;
                m_cCauseHelpWnd.Owner = m_cXmlMainWnd;
                m_cCauseHelpWnd.ShowDialog();
                m_cCauseHelpWnd = null;
            });
            App.Msn.Register("ViewCloseWindowCauseHelpExecute", () =>
            {
                if (m_cCauseHelpWnd != null)
                {
                    m_cCauseHelpWnd.Close();
                }
            });
            App.Msn.Register("ViewStepsForXmlExecute", () =>
            {
                m_cStepsForXmlWnd = new StepsForXMLWindow();
                m_cStepsForXmlWnd.DataContext = m_cXmlVm;
                // Falls back to the main window as owner when the steps window is opened outside
                // the XML procedure.
                m_cStepsForXmlWnd.Owner = (Window)m_cXmlMainWnd ?? this;
                m_cStepsForXmlWnd.ShowDialog();
                m_cStepsForXmlWnd = null;
            });
            App.Msn.Register("ViewCloseStepsForXmlExecute", () =>
            {
                if (m_cStepsForXmlWnd != null)
                {
                    m_cStepsForXmlWnd.Close();
                }
            });
            // The address comes from application settings, and OpenAddress reports any failure
            // itself.
            App.Msn.Register("ViewWebPageForXmlCheck", () => OpenAddress(Properties.Settings.Default.UrlControlloXml));
            App.Msn.Register("ViewWebPageForPecStepExecute", () => OpenAddress(Properties.Settings.Default.UrlInvioPec));
            // The sign page is shown with a null DataContext.
            App.Msn.Register("ViewSignInvoiceExecute", () => ShowPage(new SignInvoicePage(), null));

            #endregion

            #region Documento stampato

            App.Msn.Register("ViewDocumentWindowExecute", () =>
            {
                // m_csPrintedDocument is set by ShowPrintedDocument just before this message is
                // notified. Both the window and its view model receive the same path.
                DocumentWindow wnd = new DocumentWindow(m_csPrintedDocument);
                wnd.DataContext = new DocumentWindowViewModel(m_csPrintedDocument);
                wnd.Owner = this;
                wnd.ShowDialog();
            });
            App.Msn.Register("ConvertPdfExecute", () =>
            {
                try
                {
                    // The converter writes next to the source with the extension changed, so for
                    // example Docs\Fattura_12.docx is expected to produce Docs\Fattura_12.pdf.
                    string pdf = Path.ChangeExtension(m_csPrintedDocument, ".pdf");
                    ProcessStartInfo info = new ProcessStartInfo(Properties.Settings.Default.LibreOfficePath,
                        "--headless --convert-to pdf --outdir \"" + Path.GetDirectoryName(m_csPrintedDocument) + "\" \"" + m_csPrintedDocument + "\"");
                    // Without the shell the process handle can be waited on. WaitForExit blocks
                    // the UI thread until the conversion ends.
                    info.UseShellExecute = false;
                    info.CreateNoWindow = true;
                    using (Process soffice = Process.Start(info))
                    {
                        soffice.WaitForExit();
                    }
                    // The converter can exit without writing a file. A missing PDF therefore
                    // becomes an exception and is reported through the same message as any other
                    // failure.
                    if (!File.Exists(pdf))
                    {
                        throw new FileNotFoundException("Il PDF non è stato creato.", pdf);
                    }
                    // With the default shell execution, the PDF opens in the system's default
                    // viewer.
                    Process.Start(pdf);
                }
                catch (Exception ex)
                {
                    DXMessageBox.Show("Conversione in PDF non riuscita (LibreOffice: " + Properties.Settings.Default.LibreOfficePath + ").\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
            App.Msn.Register("ConvertWordExecute", () =>
            {
                try
                {
                    // Opens the printed Word document with the program associated with its
                    // extension.
                    Process.Start(m_csPrintedDocument);
                }
                catch (Exception ex)
                {
                    DXMessageBox.Show("Impossibile aprire il documento.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });

            #endregion

            #region Dati

            App.Msn.Register("UpDateDataBaseExecute", () =>
            {
                try
                {
                    // Users are copied before clients. Any exception stops the import, closes the
                    // window and leaves the registry flag unset, so the offer returns at the next
                    // start.
                    BulkCopy bulkCopy = new BulkCopy();
                    bulkCopy.UserBulkCopy();
                    bulkCopy.ClientBulkCopy();
                }
                catch (Exception ex)
                {
                    DXMessageBox.Show("Aggiornamento dei dati non riuscito.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                    CloseUpdateDatabaseWindow();
                    return;
                }
                // Copia riuscita: non la si propone più, e il programma riparte sui dati importati
                NoMoreUpdateDatabase();
                Restart();
            });
            // Checkbox ticked: never ask again. Unticked: only close, and the offer returns at the
            // next start.
            App.Msn.Register("NoUpDateDataBaseWithIsCheckedExecute", NoMoreUpdateDatabase);
            App.Msn.Register("NoUpDateDataBaseNoCheckedExecute", CloseUpdateDatabaseWindow);
            App.Msn.Register("TransferDataExecute", () =>
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "Copia dei dati di Fatturo (*.bak)|*.bak";
                // The suggested name embeds the current date as year, month and day digits, so
                // backups made on different days do not collide.
                dlg.FileName = "Fatturo_" + DateTime.Now.ToString("yyyyMMdd") + ".bak";
                if (dlg.ShowDialog() != true)
                {
                    return;
                }
                try
                {
                    // SQL Server refuses BACKUP inside a transaction, hence
                    // DoNotEnsureTransaction. The database name and path are parameters, and WITH
                    // INIT overwrites any backup sets already in the file. The path is resolved by
                    // the database server, not by this program.
                    App.Context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction,
                        "BACKUP DATABASE @database TO DISK = @file WITH INIT",
                        new SqlParameter("@database", App.Context.Database.Connection.Database),
                        new SqlParameter("@file", dlg.FileName));
                    DXMessageBox.Show("Dati salvati in " + dlg.FileName, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    DXMessageBox.Show("Salvataggio dei dati non riuscito.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
            App.Msn.Register("RestoreDataExecute", () =>
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "Copia dei dati di Fatturo (*.bak)|*.bak";
                // The confirmation appears only when a file was chosen, because of short-circuit
                // evaluation. Cancelling either step leaves the data untouched.
                if (dlg.ShowDialog() != true
                    || DXMessageBox.Show("I dati attuali saranno sostituiti da quelli della copia e Fatturo verrà riavviato. Proseguire?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }
                try
                {
                    // Restart runs only when the restore succeeded. On failure the message is
                    // shown and the program keeps running, although RestoreDatabase has already
                    // closed the context's connection.
                    RestoreDatabase(dlg.FileName);
                    Restart();
                }
                catch (Exception ex)
                {
                    DXMessageBox.Show("Ripristino dei dati non riuscito.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });

            #endregion

            #region Aiuto e documentazione

            App.Msn.Register("ViewDocLexExecute", () =>
            {
                // The document-law and info windows both receive the main window's own
                // DataContext.
                m_cDocLexWnd = new DocLexWindow();
                m_cDocLexWnd.DataContext = DataContext;
                m_cDocLexWnd.Owner = this;
                m_cDocLexWnd.ShowDialog();
            });
            App.Msn.Register("CloseViewDocLex_Execute", () =>
            {
                if (m_cDocLexWnd != null)
                {
                    m_cDocLexWnd.Close();
                }
            });
            App.Msn.Register("ViewInfoWindowExecute", () =>
            {
                m_cInfoWnd = new InfoWindow();
                m_cInfoWnd.DataContext = DataContext;
                m_cInfoWnd.Owner = this;
                m_cInfoWnd.ShowDialog();
            });
            App.Msn.Register("ViewCloseInfoWindowExecute", () =>
            {
                if (m_cInfoWnd != null)
                {
                    m_cInfoWnd.Close();
                }
            });
            App.Msn.Register("OpenBrowserViewLexExecute", () => OpenAddress(Properties.Settings.Default.UrlNormativa));
            App.Msn.Register("TelAssExecute", () => OpenAddress(Properties.Settings.Default.UrlTeleassistenza));
            App.Msn.Register("InlineGuideExecute", () => OpenAddress(Properties.Settings.Default.UrlGuida));
            App.Msn.Register("VideoExecute", () => OpenAddress(Properties.Settings.Default.UrlVideo));
            App.Msn.Register("InvoiceSchExecute", () => OpenAddress(Properties.Settings.Default.UrlSchemaFatturaPA));
            App.Msn.Register("InvoiceTechnicalSpecificationExecute", () => OpenAddress(Properties.Settings.Default.UrlSpecificheTecniche));
            App.Msn.Register("InvoicePdfTableExecute", () => OpenAddress(Properties.Settings.Default.UrlTabellaPdf));
            App.Msn.Register("InvoiceExlTableExecute", () => OpenAddress(Properties.Settings.Default.UrlTabellaExcel));
            App.Msn.Register("InvoiceSuggestionsExecute", () => OpenAddress(Properties.Settings.Default.UrlSuggerimenti));

            #endregion

            #region Liste PA

            // Each download passes the source address, the target file name, a setter for its
            // status property on MainVm, the button's idle text and the method that reloads the
            // list.
            App.Msn.Register("DownloadAmministrazioniPaExecute", () => DownloadPaList(Properties.Settings.Default.UrlAmministrazioniPa, "amministrazioni.txt",
                status => MainVm.CurDownloadStatusAmm = status, "Agg. Amministrazioni", LoadAmministrazioni));
            App.Msn.Register("DownloadCodUfficiPaExecute", () => DownloadPaList(Properties.Settings.Default.UrlUfficiPa, "serv_fatt.txt",
                status => MainVm.CurDownloadStatusDip = status, "Agg. Dipartimenti", LoadDipartimenti));

            #endregion
        }

        #endregion

        #region Dati

        /// <summary>
        /// All'avvio propone di importare l'archivio della versione precedente (AppData\FatturaPADB.sdf),
        /// se esiste e l'utente non ha chiesto di non essere più avvisato.
        /// </summary>
        public void OfferDatabaseUpdate()
        {
            // OpenSubKey returns null when the key has never been written. The value defaults to 0
            // and is cast to int, matching the DWord that NoMoreUpdateDatabase stores.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY);
            bool dontAsk = key != null && (int)key.GetValue("NoUpdateDb", 0) == 1;
            // The offer needs both conditions: the flag is not set, and the previous archive
            // exists under the program folder's AppData.
            if (dontAsk || !File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppData", "FatturaPADB.sdf")))
            {
                return;
            }
            m_cUpdateDbWnd = new UpdateDatabaseWindow();
            m_cUpdateDbWnd.DataContext = userViewModel;
            m_cUpdateDbWnd.Owner = this;
            m_cUpdateDbWnd.ShowDialog();
        }

        /// <summary>
        /// "Non chiedere più": l'aggiornamento dall'archivio precedente non viene più proposto.
        /// </summary>
        private void NoMoreUpdateDatabase()
        {
            // CreateSubKey opens the key for writing, or creates it on first use.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY);
            key.SetValue("NoUpdateDb", 1, RegistryValueKind.DWord);
            key.Close();
            CloseUpdateDatabaseWindow();
        }

        private void CloseUpdateDatabaseWindow()
        {
            if (m_cUpdateDbWnd != null)
            {
                m_cUpdateDbWnd.Close();
                m_cUpdateDbWnd = null;
            }
        }

        /// <summary>
        /// Riavvia il programma, che rilegge i dati cambiati fuori dal suo contesto.
        /// </summary>
        private static void Restart()
        {
            // The new instance is started before this one shuts down, so it reloads everything
            // from the database rather than from this process's context.
            Process.Start(System.Reflection.Assembly.GetExecutingAssembly().Location);
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Sostituisce il database con la copia: dal database master, con il database in uso esclusivo;
        /// ogni file della copia va sul file dello stesso tipo (dati o log) del database in uso.
        /// </summary>
        private static void RestoreDatabase(string file)
        {
            // The name is read before the connection is closed. The restore runs from master,
            // because a database cannot be replaced while the connection is using it.
            string database = App.Context.Database.Connection.Database;
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(App.Context.Database.Connection.ConnectionString);
            builder.InitialCatalog = "master";
            App.Context.Database.Connection.Close();
            // Closing the context's connection and clearing the pools drops the pooled connections
            // to the target database, which would otherwise block exclusive access.
            SqlConnection.ClearAllPools();
            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            using (SqlCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.Parameters.AddWithValue("@database", database);
                command.Parameters.AddWithValue("@file", file);
                Dictionary<string, string> currentFiles = new Dictionary<string, string>();
                // sys.master_files type 1 is the log. The letters 'L' and 'D' match the Type
                // column of RESTORE FILELISTONLY. If there are several files of one type, the
                // dictionary keeps the last one read.
                command.CommandText = "SELECT CASE type WHEN 1 THEN 'L' ELSE 'D' END, physical_name FROM sys.master_files WHERE database_id = DB_ID(@database)";
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        currentFiles[reader.GetString(0)] = reader.GetString(1);
                    }
                }
                List<SqlParameter> moveParameters = new List<SqlParameter>();
                string move = "";
                // Each file in the backup is moved onto the current database's physical file of
                // the same type. A backup file whose type letter is not in the dictionary throws
                // KeyNotFoundException, which reaches the caller's message.
                command.CommandText = "RESTORE FILELISTONLY FROM DISK = @file";
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The index is the number of parameters so far, which grows by two per
                        // file. A data file plus a log file therefore produce ", MOVE @logical0 TO
                        // @physical0, MOVE @logical2 TO @physical2".
                        int i = moveParameters.Count;
                        move += ", MOVE @logical" + i + " TO @physical" + i;
                        moveParameters.Add(new SqlParameter("@logical" + i, (string)reader["LogicalName"]));
                        moveParameters.Add(new SqlParameter("@physical" + i, currentFiles[(string)reader["Type"]]));
                    }
                }
                // @database and @file were added before the first query and stay on this command
                // for all three statements.
                command.Parameters.AddRange(moveParameters.ToArray());
                // ALTER DATABASE takes no parameter for the name, so it is built as dynamic SQL
                // with QUOTENAME. Single-user mode with ROLLBACK IMMEDIATE disconnects other
                // sessions, REPLACE overwrites the existing database, and multi-user mode is set
                // again at the end.
                command.CommandText =
                    "DECLARE @sql nvarchar(max) = N'ALTER DATABASE ' + QUOTENAME(@database) + N' SET SINGLE_USER WITH ROLLBACK IMMEDIATE'; EXEC (@sql); " +
                    "RESTORE DATABASE @database FROM DISK = @file WITH REPLACE" + move + "; " +
                    "SET @sql = N'ALTER DATABASE ' + QUOTENAME(@database) + N' SET MULTI_USER'; EXEC (@sql);";
                command.ExecuteNonQuery();
            }
        }

        #endregion

        #region Documenti e clienti

        /// <summary>
        /// Apre un indirizzo (pagina o documento) con il programma predefinito.
        /// </summary>
        private static void OpenAddress(string address)
        {
            try
            {
                // On .NET Framework, Process.Start(string) goes through the shell, so web
                // addresses open in the default browser. Failures are shown with the address and
                // are not rethrown.
                Process.Start(address);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Impossibile aprire " + address + "\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Mostra il documento stampato; null vuol dire stampa annullata o non riuscita.
        /// </summary>
        private void ShowPrintedDocument(string path)
        {
            // A null path leaves m_csPrintedDocument unchanged, so the PDF and Word messages keep
            // working on the previous document after a cancelled print.
            if (path != null)
            {
                m_csPrintedDocument = path;
                App.Msn.NotifyColleagues("ViewDocumentWindowExecute");
            }
        }

        /// <summary>
        /// Il cliente scelto nella finestra di ricerca, sull'elenco clienti del view model dato; null se annullata.
        /// </summary>
        private Client PickClient(object viewModel)
        {
            // The field is set while the dialog is open so that ViewCloseRapidSearchWindowExecute
            // can close it. It is cleared before returning.
            m_cRapidSearchWnd = new RapidSearchClientWindow();
            m_cRapidSearchWnd.DataContext = viewModel;
            m_cRapidSearchWnd.Owner = this;
            bool confirmed = m_cRapidSearchWnd.ShowDialog() == true;
            // A client is returned only when the dialog result is true and the selected row is a
            // Client.
            Client client = confirmed ? m_cRapidSearchWnd.ClientDataGrid.SelectedItem as Client : null;
            m_cRapidSearchWnd = null;
            return client;
        }

        #endregion

        #region Fatture

        /// <summary>
        /// Apre la fattura selezionata: una fattura già salvata si apre bloccata e si salva come
        /// modifica, una nuova si salva come inserimento.
        /// </summary>
        private void OpenInvoiceWindow()
        {
            InvoiceViewModel vm = m_cInvoiceVm;
            // Unsaved entities have ID 0. So ID 0 opens as a new invoice, and any other ID opens
            // as an edit that keeps its old serial number.
            vm.IsToModify = vm.Selection.ID != 0;
            vm.OldSerialNumber = vm.IsToModify ? vm.Selection.InvoiceSerial : null;
            // IsPa ricarica l'elenco fatture: solo se cambia (fattura aperta dalla pagina cliente)
            if (vm.IsToModify && vm.IsPa != vm.Selection.IsPAInvoice)
            {
                vm.IsPa = vm.Selection.IsPAInvoice;
            }
            if (vm.IsToModify)
            {
                // Le righe si caricano prima che la finestra le leghi, poi i totali si ricalcolano su tutte
                App.Context.Entry(vm.Selection).Collection(i => i.InvoiceLines).Load();
                // The notified handler recalculates m_cInvoiceVm.Selection, the same invoice whose
                // lines were just loaded.
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
            // A new invoice has its grids enabled at once. A saved one opens with them disabled
            // and the unlock button visible. The XML button appears only for PA invoices.
            vm.EnableGridsAfterUnlock = !vm.IsToModify;
            vm.LockInvoiceButtonVisibility = vm.IsToModify ? Visibility.Visible : Visibility.Collapsed;
            vm.XMLButtonVisibility = vm.IsPa ? Visibility.Visible : Visibility.Collapsed;
            vm.DocumentTypeList = new List<string> { "Fattura", "Nota credito" };
            // A missing document type defaults to "Fattura", the first entry of DocumentTypeList.
            if (vm.Selection.DocumentType == null)
            {
                vm.Selection.DocumentType = "Fattura";
            }
            // Both fields are non-null only while NewInvoice is executing AddNewCommand. Any other
            // path into this method ignores them.
            if (m_cInvoiceForClient != null)
            {
                vm.ClientForInvoice = InvClient.FromClient(m_cInvoiceForClient);
            }
            if (m_cInvoiceFromQuote != null)
            {
                FillInvoiceFromQuote(vm.Selection, m_cInvoiceFromQuote);
            }

            Models.User user = userViewModel.MainUser;
            // User settings decide whether the insurance and withholding controls appear. The
            // labels follow the flags of this invoice. Hidden keeps their layout space.
            vm.InsuranceVisibility = user.Insurance ? Visibility.Visible : Visibility.Hidden;
            vm.HoldingVisibility = user.Holding ? Visibility.Visible : Visibility.Hidden;
            vm.TypeInsuranceLabelVisibility = vm.Selection.Insurance ? Visibility.Visible : Visibility.Hidden;
            vm.HoldingLabelVisibility = vm.Selection.Holding ? Visibility.Visible : Visibility.Hidden;
            vm.InsuranceLabelContent = InsuranceLabel(user);
            vm.HoldingLabelContent = HoldingLabel(user);

            // Modal. The field is set while the window is open so the close message can reach it
            // and CreateXmlExecute can use it as owner.
            m_cCreateInvoiceWnd = new CreateInvoiceWindow(vm.UserCanAddRow);
            m_cCreateInvoiceWnd.DataContext = vm;
            m_cCreateInvoiceWnd.Owner = this;
            m_cCreateInvoiceWnd.ShowDialog();
            m_cCreateInvoiceWnd = null;

            // Il preventivo resta legato alla fattura solo se questa è stata salvata
            if (m_cInvoiceFromQuote != null && vm.IsToModify)
            {
                // IsToModify is read again after the dialog. A new invoice opened with it false,
                // so the quote is linked only if something during the dialog set it.
                m_cInvoiceFromQuote.RelInvoice = vm.Selection;
            }
        }

        /// <summary>
        /// Fattura o fattura PA? null se la scelta è annullata.
        /// </summary>
        private bool? AskInvoiceType()
        {
            CInvoiceTypeWindow dlg = new CInvoiceTypeWindow();
            dlg.Owner = this;
            // IsPaInvoice is read only when the dialog was confirmed. A cancel gives null.
            return dlg.ShowDialog() == true ? dlg.IsPaInvoice : (bool?)null;
        }

        /// <summary>
        /// Nuova fattura (o fattura PA) per un cliente o da un preventivo, aperta nella finestra fattura.
        /// </summary>
        private void NewInvoice(bool bIsPa, Client client, Quote quote)
        {
            // IsPa is set before the command so the new invoice gets the chosen type.
            m_cInvoiceVm.IsPa = bIsPa;
            m_cInvoiceForClient = client;
            m_cInvoiceFromQuote = quote;
            try
            {
                m_cInvoiceVm.AddNewCommand.Execute(null);
            }
            finally
            {
                // Cleared in finally, even when the command throws, so a later ordinary open does
                // not pick up a stale client or quote.
                m_cInvoiceForClient = null;
                m_cInvoiceFromQuote = null;
            }
        }

        /// <summary>
        /// Copia nel documento cliente, righe (con lo sconto nel prezzo), spese, cassa e ritenuta del preventivo.
        /// </summary>
        private static void FillInvoiceFromQuote(Invoice invoice, Quote quote)
        {
            if (quote.Client != null)
            {
                // The quote's InvClient is turned into a Client and back into an InvClient for the
                // invoice, the same conversion other handlers use. A quote without a client leaves
                // the invoice client unchanged.
                invoice.Client = InvClient.FromClient(Client.FromInvClient(quote.Client));
            }
            // Cassa e ritenuta prima di righe e spese, che ricalcolano i totali
            invoice.Insurance = quote.Insurance;
            invoice.Holding = quote.Holding;
            foreach (QuoteLine quoteLine in quote.QuoteLines)
            {
                InvoiceLine line = new InvoiceLine();
                line.Invoice = invoice;
                line.Description = quoteLine.Description;
                line.UnitMeasure = quoteLine.UnitMeasure;
                line.Quantity = quoteLine.Quantity;
                // The discount is folded into the unit price. For example, 200 with a 15 discount
                // gives 200 - 200*15/100 = 170, and a zero discount leaves the price unchanged.
                line.ElementPrice = quoteLine.ElementPrice - quoteLine.ElementPrice * Convert.ToDecimal(quoteLine.Discount) / 100;
                line.VAT = quoteLine.VAT;
                line.Insurance = quoteLine.Insurance;
                line.Holding = quoteLine.Holding;
                invoice.InvoiceLines.Add(line);
            }
            // Expense fields are set last, after all lines have been added.
            invoice.ExpensesDescription = quote.ExpensesDescription;
            invoice.VATOnExpenses = quote.VATOnExpenses;
            invoice.ExpensesAmount = quote.ExpensesAmount;
        }

        #endregion

        #region Prodotti e tabelle

        /// <summary>
        /// Varia il prezzo 1 o 2 del prodotto selezionato della percentuale o dell'importo inserito,
        /// in aumento o in diminuzione, e salva.
        /// </summary>
        private void ChangePrice(bool bPrice1, bool bIncrease, bool bPercentage)
        {
            CProdPriceVariationWindow dlg = new CProdPriceVariationWindow();
            dlg.Owner = this;
            // The label is built from the three flags. For example, (false, false, true) reads
            // "Riduzione in percentuale del prezzo 2".
            dlg.m_lblInfo.Content = (bIncrease ? "Aumento" : "Riduzione") + (bPercentage ? " in percentuale" : " in euro") + " del prezzo " + (bPrice1 ? "1" : "2");
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            try
            {
                // Text that cannot be converted throws and is reported, leaving the price
                // unchanged. An empty editor converts to 0, which saves the price unchanged.
                double variation = Convert.ToDouble(dlg.m_cVariation.EditValue);
                Product product = m_cProductVm.Selection;
                double price = bPrice1 ? product.Price1 : product.Price2;
                // Percentage mode scales the current price: 100 with 10 becomes 110 when
                // increased. Fixed mode uses the amount itself: 100 with 10 becomes 90 when
                // decreased.
                double delta = bPercentage ? price * variation / 100 : variation;
                price = bIncrease ? price + delta : price - delta;
                if (bPrice1)
                {
                    product.Price1 = price;
                }
                else
                {
                    product.Price2 = price;
                }
                // SaveChanges commits every pending change in App.Context, not only this price,
                // for example a duplicated product not yet saved.
                App.Context.SaveChanges();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Variazione non applicata.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows a table's list window modally on the given view model, owned by the main window.
        /// </summary>
        private void ShowLookupWindow(Window window, object viewModel)
        {
            window.DataContext = viewModel;
            window.Owner = this;
            window.ShowDialog();
        }

        /// <summary>
        /// Chiede il nome nella finestra a un campo e, se confermato, lo applica, salva e aggiorna
        /// l'elenco della tabella e quelli dei prodotti.
        /// </summary>
        private void EditLookup(Window dlg, TextEdit editor, string current, Action<string> apply, Action updateList)
        {
            dlg.Owner = this;
            // current is null for an add and the existing description for an edit.
            editor.EditValue = current;
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            try
            {
                // A null EditValue makes ToString throw. That lands in the catch, so nothing is
                // applied or saved.
                apply(editor.EditValue.ToString());
                App.Context.SaveChanges();
                // The table list is refreshed first, then the product list.
                updateList();
                m_cProductVm.UpdateList();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\nMessaggio dell'errore: " + ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Liste PA

        /// <summary>
        /// Scarica un elenco IndicePA nella cartella dei dati e lo ricarica. Durante il download il
        /// testo del pulsante mostra l'avanzamento (e lo tiene disabilitato), poi torna a quello iniziale.
        /// </summary>
        private void DownloadPaList(string url, string fileName, Action<string> setStatus, string idleText, Action reload)
        {
            // The download goes to a .tmp file and is copied over the real file only on success,
            // so a failed or partial download leaves the previous list in place. For example,
            // serv_fatt.txt is written as Data\serv_fatt.txt.tmp.
            string path = Path.Combine(DataFolder, fileName);
            WebClient client = new WebClient();
            // When the download is started from the UI thread, WebClient raises these events
            // through that thread's synchronization context, so setStatus can update bound
            // properties.
            client.DownloadProgressChanged += (sender, e) => setStatus("Download " + e.ProgressPercentage + "%");
            client.DownloadFileCompleted += (sender, e) =>
            {
                try
                {
                    if (e.Error != null)
                    {
                        // A download error is rethrown so it reaches the same catch and message as
                        // a failed copy or reload.
                        throw e.Error;
                    }
                    File.Copy(path + ".tmp", path, true);
                    reload();
                }
                catch (Exception ex)
                {
                    DXMessageBox.Show("Download non riuscito.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    // In every case the temporary file is removed, the button text returns to
                    // idle, and the WebClient is disposed.
                    File.Delete(path + ".tmp");
                    setStatus(idleText);
                    client.Dispose();
                }
            };
            // The folder must exist before the download starts. CreateDirectory does nothing when
            // it is already there.
            Directory.CreateDirectory(DataFolder);
            setStatus("Download in corso...");
            client.DownloadFileAsync(new Uri(url), path + ".tmp");
        }

        /// <summary>
        /// Cartella dei dati del programma, dove gli elenchi IndicePA vengono scaricati.
        /// </summary>
        public static string DataFolder
        {
            // Resolved from the program's base directory. Both the download and the list readers
            // use it.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); }
        }

        /// <summary>
        /// Carica le amministrazioni dall'elenco IndicePA amministrazioni.txt (una riga per
        /// amministrazione, separata da tabulazioni, con intestazione). Senza file la lista resta vuota.
        /// </summary>
        public void LoadAmministrazioni()
        {
            // A new collection replaces App.Amministrazioni as a whole. A missing or unreadable
            // file therefore replaces the previous list with an empty one.
            ObservableCollectionCore<CAmministrazione> list = new ObservableCollectionCore<CAmministrazione>();
            foreach (string line in ReadPaList("amministrazioni.txt", 16))
            {
                list.Add(new CAmministrazione(line));
            }
            App.Amministrazioni = list;
        }

        /// <summary>
        /// Carica gli uffici di fatturazione elettronica dall'elenco IndicePA serv_fatt.txt.
        /// </summary>
        public void LoadDipartimenti()
        {
            ObservableCollectionCore<CDipartimento> list = new ObservableCollectionCore<CDipartimento>();
            // Lines need at least 10 tab-separated fields here, against 16 for the
            // administrations.
            foreach (string line in ReadPaList("serv_fatt.txt", 10))
            {
                list.Add(new CDipartimento(line));
            }
            App.Dipartimenti = list;
        }

        /// <summary>
        /// Le righe dell'elenco con almeno il numero di colonne richiesto, senza l'intestazione.
        /// </summary>
        private static string[] ReadPaList(string fileName, int columns)
        {
            // A missing file gives an empty array without a message. A read error shows a warning
            // and also gives an empty array.
            string path = Path.Combine(DataFolder, fileName);
            if (!File.Exists(path))
            {
                return new string[0];
            }
            try
            {
                // The first line is skipped as the header. A line counts when splitting on tabs
                // yields at least the required fields, so with 16 required a line with 15 tabs
                // passes and one with 14 is dropped.
                return File.ReadAllLines(path).Skip(1).Where(l => l.Split('\t').Length >= columns).ToArray();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Impossibile leggere " + path + "\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                return new string[0];
            }
        }

        #endregion

        #region Cassa e ritenuta

        /// <summary>
        /// Mostra nel preventivo cassa previdenziale e ritenuta d'acconto secondo l'utente principale,
        /// le loro etichette secondo il preventivo.
        /// </summary>
        public void CheckMainUserInsuranceAndHolding()
        {
            Models.User user = userViewModel.MainUser;
            // Hidden, non Collapsed: CheckInsuranceCommand e CheckHoldingCommand alternano Hidden e Visible
            m_cQuoteVm.InsuranceVisibility = user.Insurance ? Visibility.Visible : Visibility.Hidden;
            m_cQuoteVm.HoldingVisibility = user.Holding ? Visibility.Visible : Visibility.Hidden;
            // The labels follow the flags of the selected quote, so Selection must be non-null
            // here.
            m_cQuoteVm.TypeInsuranceLabelVisibility = m_cQuoteVm.Selection.Insurance ? Visibility.Visible : Visibility.Hidden;
            m_cQuoteVm.HoldingLabelVisibility = m_cQuoteVm.Selection.Holding ? Visibility.Visible : Visibility.Hidden;
            m_cQuoteVm.InsuranceLabelContent = InsuranceLabel(user);
            m_cQuoteVm.HoldingLabelContent = HoldingLabel(user);
        }

        /// <summary>
        /// Apre il preventivo selezionato; di uno già salvato carica le righe prima che la pagina
        /// le leghi, poi ricalcola i totali su tutte.
        /// </summary>
        private void OpenQuotePage()
        {
            // Visibilities are set first. A saved quote then has its lines loaded and totals
            // recalculated before the page binds. A new quote (ID 0) skips loading.
            CheckMainUserInsuranceAndHolding();
            if (m_cQuoteVm.Selection.ID != 0)
            {
                App.Context.Entry(m_cQuoteVm.Selection).Collection(q => q.QuoteLines).Load();
                App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute");
            }
            ShowPage(new QuotePage(), m_cQuoteVm);
        }

        /// <summary>
        /// A fund name is used when present. For example, no fund with ratio 4 gives "Cassa 4%".
        /// </summary>
        private static string InsuranceLabel(Models.User user)
        {
            return (user.InsuranceFund != null ? user.InsuranceFund.Name : "Cassa") + " " + user.InsuranceRatio + "%";
        }

        /// <summary>
        /// For example, a ratio of 20 gives "Ritenuta d'acconto 20%".
        /// </summary>
        private static string HoldingLabel(Models.User user)
        {
            return "Ritenuta d'acconto " + user.HoldingRatio + "%";
        }

        #endregion
    }
}
