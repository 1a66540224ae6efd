using System;
using System.IO;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using Fatturo.Classes;
using Fatturo.ViewModel;

namespace Fatturo
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml (DataContext MainWindowViewModel, impostato da App).
    /// Tiene i view model condivisi da pagine e finestre.
    /// </summary>
    public partial class MainWindow : DXWindow
    {
        #region View model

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

        #endregion

        #region Costruttori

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
        }

        #endregion

        #region Liste PA

        /// <summary>
        /// Cartella dei dati del programma, dove gli elenchi IndicePA vengono scaricati.
        /// </summary>
        public static string DataFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); }
        }

        /// <summary>
        /// Carica le amministrazioni dall'elenco IndicePA amministrazioni.txt (una riga per
        /// amministrazione, separata da tabulazioni, con intestazione). Senza file la lista resta vuota.
        /// </summary>
        public void LoadAmministrazioni()
        {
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
            string path = Path.Combine(DataFolder, fileName);
            if (!File.Exists(path))
            {
                return new string[0];
            }
            try
            {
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
        /// Mostra nel preventivo cassa previdenziale e ritenuta d'acconto secondo l'utente principale.
        /// </summary>
        public void CheckMainUserInsuranceAndHolding()
        {
            Models.User user = userViewModel.MainUser;
            m_cQuoteVm.InsuranceVisibility = m_cQuoteVm.TypeInsuranceLabelVisibility = user.Insurance ? Visibility.Visible : Visibility.Collapsed;
            m_cQuoteVm.HoldingVisibility = m_cQuoteVm.HoldingLabelVisibility = user.Holding ? Visibility.Visible : Visibility.Collapsed;
            m_cQuoteVm.InsuranceLabelContent = (user.InsuranceFund != null ? user.InsuranceFund.Name : "Cassa") + " " + user.InsuranceRatio + "%";
            m_cQuoteVm.HoldingLabelContent = "Ritenuta d'acconto " + user.HoldingRatio + "%";
        }

        #endregion
    }
}
