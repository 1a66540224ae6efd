/*
 * Holds a quote document: header data, a client snapshot, user, payment, a line collection and a
 * set of totals. Every setter stores its value and calls OnPropertyChanged. VATOnExpenses and
 * ExpensesAmount then also send UpdateQuoteLineInformationExecute through App.Msn, the same
 * message QuoteLine sends when its quantity, VAT, holding or insurance values change. The totals
 * are plain stored values: nothing in this class computes them from QuoteLines, so they hold
 * whatever a caller last assigned. The constructor gives each new quote an empty line list, the
 * current time and ID 0.
 */
using System;
using System.Collections.ObjectModel;

namespace Fatturo.Models
{
    public class Quote : BaseClass
    {
        #region Constructor
        /// <summary>
        /// Creates QuoteLines here so lines can be added to a new quote without a null check.
        /// </summary>
        public Quote()
        {
            QuoteLines = new ObservableCollection<QuoteLine>();
            // Assigned to the field directly, skipping OnPropertyChanged, unlike Date and ID
            // below, which go through their setters.
            m_csDocumentType = "Preventivo";
            Date = DateTime.Now;
            ID = 0;
        }
        #endregion

        #region ID Property
        private int m_nID;
        public int ID
        {
            get { return m_nID; }
            set { m_nID = value; OnPropertyChanged("ID"); }
        }
        #endregion

        #region Date Property

        private DateTime? m_cDate;

        public DateTime? Date
        {
            get { return m_cDate; }
            set { m_cDate = value; OnPropertyChanged("Date"); }
        }
        #endregion

        #region StateProperty

        /// <summary>
        /// A nullable bool, so besides true and false the state can be null; a test such as State
        /// == true treats null and false alike, while State == false does not match null.
        /// </summary>
        private bool? m_bState;

        public bool? State
        {
            get { return m_bState; }
            set { m_bState = value; OnPropertyChanged("State"); }
        }
        #endregion

        #region DocumentType Property

        private string m_csDocumentType;

        public string DocumentType
        {
            get { return m_csDocumentType; }
            set { m_csDocumentType = value; OnPropertyChanged("DocumentType"); }
        }
        #endregion

        #region QuoteSerial Property

        private string m_csQuoteSerial;


        public string QuoteSerial
        {
            get { return m_csQuoteSerial; }
            set { m_csQuoteSerial = value; OnPropertyChanged("QuoteSerial"); }
        }
        #endregion

        #region InsuranceAmount Property

        /// <summary>
        /// Money values in this class are decimal and stored as given; unlike
        /// QuoteLine.ElementPrice, no setter here rounds to two places.
        /// </summary>
        private decimal m_dInsuranceAmount;

        public decimal InsuranceAmount
        {
            get { return m_dInsuranceAmount; }
            set { m_dInsuranceAmount = value; OnPropertyChanged("InsuranceAmount"); }
        }
        #endregion

        #region Insurance Property

        private bool m_bInsurance;

        public bool Insurance
        {
            get { return m_bInsurance; }
            set { m_bInsurance = value; OnPropertyChanged("Insurance"); }
        }
        #endregion

        #region ExpensesDescription Property
        private string m_csExpensesDescription;

        public string ExpensesDescription
        {
            get { return m_csExpensesDescription; }
            set { m_csExpensesDescription = value; OnPropertyChanged("ExpensesDescription"); }
        }
        #endregion

        #region VATOnExpenses Property

        /// <summary>
        /// Unlike QuoteLine.VAT, a null value is stored here and still sends
        /// UpdateQuoteLineInformationExecute through App.Msn after OnPropertyChanged.
        /// </summary>
        private VAT m_cVATOnExpenses;

        public VAT VATOnExpenses
        {
            get { return m_cVATOnExpenses; }
            set { m_cVATOnExpenses = value; OnPropertyChanged("VATOnExpenses"); App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute"); }
        }
        #endregion

        #region ExpensesAmount Property

        /// <summary>
        /// Every assignment, equal to the old value or not, sends the App.Msn message after the
        /// property notification; setting both expense properties in a row sends it twice.
        /// </summary>
        private decimal m_dExpensesAmount;

        public decimal ExpensesAmount
        {
            get { return m_dExpensesAmount; }
            set { m_dExpensesAmount = value; OnPropertyChanged("ExpensesAmount"); App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute"); }
        }
        #endregion

        #region NetTotal Property

        /// <summary>
        /// NetTotal, VATTotal, TotalDocument, HoldingAmount and Total send no message to App.Msn,
        /// so assigning them raises only OnPropertyChanged and not the update message.
        /// </summary>
        private decimal m_dNetTotal;

        public decimal NetTotal
        {
            get { return m_dNetTotal; }
            set { m_dNetTotal = value; OnPropertyChanged("NetTotal"); }
        }
        #endregion

        #region VATTotal Property

        private decimal m_dVATTotal;

        public decimal VATTotal
        {
            get { return m_dVATTotal; }
            set { m_dVATTotal = value; OnPropertyChanged("VATTotal"); }
        }
        #endregion

        #region TotalDocument Property

        private decimal m_dTotalDocument;

        public decimal TotalDocument
        {
            get { return m_dTotalDocument; }
            set { m_dTotalDocument = value; OnPropertyChanged("TotalDocument"); }
        }
        #endregion

        #region Holding Property

        /// <summary>
        /// Quote-level flag stored separately from each QuoteLine.Holding; changing it sends no
        /// App.Msn message, unlike the line flag.
        /// </summary>
        private bool m_bHolding;

        public bool Holding
        {
            get { return m_bHolding; }
            set { m_bHolding = value; OnPropertyChanged("Holding"); }
        }
        #endregion

        #region HoldingAmount Property

        private decimal m_dHoldingAmount;
        public decimal HoldingAmount
        {
            get { return m_dHoldingAmount; }
            set { m_dHoldingAmount = value; OnPropertyChanged("HoldingAmount"); }
        }
        #endregion

        #region Total Property
        private decimal m_dTotal;

        public decimal Total
        {
            get { return m_dTotal; }
            set { m_dTotal = value; OnPropertyChanged("Total"); }
        }
        #endregion

        #region Client Property
        /// <summary>
        /// Typed as InvClient, which holds its own copy of client fields, rather than the Client
        /// type; it is virtual, like User and QuoteLines.
        /// </summary>
        private InvClient m_cClient;
        public virtual InvClient Client
        {
            get { return m_cClient; }
            set { m_cClient = value; OnPropertyChanged("Client"); }
        }
        #endregion

        #region NationalCode Property
        private string m_csNationalCode;
        public string NationalCode
        {
            get { return m_csNationalCode; }
            set { m_csNationalCode = value; OnPropertyChanged("NationalCode"); }
        }
        #endregion

        #region Currency Property
        private string m_csCurrency;
        public string Currency
        {
            get { return m_csCurrency; }
            set { m_csCurrency = value; OnPropertyChanged("Currency"); }
        }
        #endregion

        #region UserProperty
        /// <summary>
        /// Auto-property, so unlike the others it raises no OnPropertyChanged when set.
        /// </summary>
        public virtual User User { get; set; }
        #endregion


        #region QuoteLines Property

        private ObservableCollection<QuoteLine> m_cQuoteLines;

        /// <summary>
        /// Replacing the whole collection notifies QuoteLines; adding or removing lines goes
        /// through the ObservableCollection's own events instead, and this class never sets
        /// QuoteLine.Parent.
        /// </summary>
        public virtual ObservableCollection<QuoteLine> QuoteLines
        {
            get { return m_cQuoteLines; }
            set { m_cQuoteLines = value; OnPropertyChanged("QuoteLines"); }
        }
        #endregion

        #region Description Property

        private string m_csDescription;

        public string Description
        {
            get { return m_csDescription; }
            set { m_csDescription = value; OnPropertyChanged("Description"); }
        }
        #endregion

        #region Payment Property
        private Payment m_cPayment;

        public Payment Payment
        {
            get { return m_cPayment; }
            set { m_cPayment = value; OnPropertyChanged("Payment"); }
        }
        #endregion

        #region InfoInsurance Property

        private string m_csInfoInsurance;

        public string InfoInsurance
        {
            get { return m_csInfoInsurance; }
            set { m_csInfoInsurance = value; OnPropertyChanged("InfoInsurance"); }
        }
        #endregion

        #region RelInvoice Property

        private Invoice m_cRelInvoice;

        public Invoice RelInvoice
        {
            get { return m_cRelInvoice; }
            set { m_cRelInvoice = value; OnPropertyChanged("RelInvoice"); }
        }
        #endregion
    }

}
