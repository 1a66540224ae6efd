/*
 * Holds one row of a quote: description, unit, quantity, unit price, total, discount, VAT and
 * period dates, plus a back reference to its Quote. The Quantity, Holding, Insurance and VAT
 * setters send UpdateQuoteLineInformationExecute through App.Msn after OnPropertyChanged.
 * ElementPrice, Discount and TotalPrice do not send it, and TotalPrice is never computed here from
 * quantity and price.
 */
using System;

namespace Fatturo.Models
{
    public class QuoteLine : BaseClass
    {
        #region Constructor
        /// <summary>
        /// Both period dates start at the current time and, like Discount, are set on their fields,
        /// so only the ID assignment raises a notification during construction.
        /// </summary>
        public QuoteLine()
        {
            m_cEndPeriod = DateTime.Now;
            m_cStartPeriod = DateTime.Now;
            ID = 0;
            m_dDiscount = 0;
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

        #region Description property
        private string m_csDescription;

        public string Description
        {
            get { return m_csDescription; }
            set { m_csDescription = value; OnPropertyChanged("Description"); }
        }
        #endregion

        #region Unity measure
        private string m_csUnityMeasure;
        public string UnitMeasure
        {
            get { return m_csUnityMeasure; }
            set { m_csUnityMeasure = value; OnPropertyChanged("UnitMeasure"); }
        }
        #endregion

        #region Quantity Property
        /// <summary>
        /// Quantity and Discount are double while prices are decimal, so any product of them needs
        /// a conversion by the caller.
        /// </summary>
        private double m_dQuantity;
        public double Quantity
        {
            get { return m_dQuantity; }
            set { m_dQuantity = value; OnPropertyChanged("Quantity"); App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute"); }
        }
        #endregion

        #region Start period Property
        private DateTime? m_cStartPeriod;
        public DateTime? StartPeriod
        {
            get { return m_cStartPeriod; }
            set { m_cStartPeriod = value; OnPropertyChanged("StartPeriod"); }
        }
        #endregion

        #region End period Property

        private DateTime? m_cEndPeriod;

        public DateTime? EndPeriod
        {
            get { return m_cEndPeriod; }
            set { m_cEndPeriod = value; OnPropertyChanged("EndPeriod"); }
        }
        #endregion

        #region Unit Price Property

        private decimal m_dElementPrice;

        public decimal ElementPrice
        {
            get { return m_dElementPrice; }
            // Rounds to two decimals with halves away from zero: 12.345 becomes 12.35 and -12.345
            // becomes -12.35. The zero check only skips rounding a value that is already exact, so
            // the stored value is always the rounded one.
            set { m_dElementPrice = value; if (m_dElementPrice != 0)m_dElementPrice = Math.Round(m_dElementPrice, 2, MidpointRounding.AwayFromZero); OnPropertyChanged("ElementPrice"); }
        }
        #endregion

        #region Total Price Property
        /// <summary>
        /// Stored as assigned, with no rounding and no message, so it can disagree with Quantity
        /// times ElementPrice until a caller sets it again.
        /// </summary>
        private decimal m_dTotalPrice;

        public decimal TotalPrice
        {
            get { return m_dTotalPrice; }
            set { m_dTotalPrice = value; OnPropertyChanged("TotalPrice"); }
        }
        #endregion

        #region Holding
        private bool m_bHolding;
        public bool Holding { get { return m_bHolding; } set { m_bHolding = value; OnPropertyChanged("Holding"); App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute"); } }
        #endregion

        #region Insurance  Property

        private bool m_bInsurance;

        public bool Insurance
        {
            get { return m_bInsurance; }
            set { m_bInsurance = value; OnPropertyChanged("Insurance"); App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute"); }
        }
        #endregion

        #region VAT Nature
        private string m_csVatNature;
        public string VATNature { get { return m_csVatNature; } set { m_csVatNature = value; OnPropertyChanged("VATNature"); } }
        #endregion

        #region Parent Property

        private Quote m_cParent;

        public virtual Quote Parent
        {
            get { return m_cParent; }
            set { m_cParent = value; OnPropertyChanged("Parent"); }
        }
        #endregion

        #region VAT Property
        private VAT m_cVAT;

        public virtual VAT VAT
        {
            get { return m_cVAT; }
            set
            {
                // A null assignment is dropped silently: the previous VAT stays, and neither
                // OnPropertyChanged nor the App.Msn message fires.
                if (value != null)
                {
                    m_cVAT = value;
                    OnPropertyChanged("VAT");
                    App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute");
                }
            }
        }
        #endregion

        #region Code Property
        private string m_csCode;
        public string Code { get { return m_csCode; } set { m_csCode = value; OnPropertyChanged("Code"); } }
        #endregion

        #region Discount Property

        /// <summary>
        /// Starts at 0 from the constructor; whether the value is a percent or an amount is not
        /// fixed here, and no setter clamps it.
        /// </summary>
        private double m_dDiscount;

        public double Discount
        {
            get { return m_dDiscount; }
            set { m_dDiscount = value; OnPropertyChanged("Discount"); }
        }
        #endregion

    }
}
