namespace Fatturo.Models
{
    /// <summary>
    /// This class contains all the information about a payment used by the invoice.
    /// </summary>
    public class Payment : BaseClass
    {
        #region ID Property
        /// <summary>
        /// Payment method referenced by an invoice or quote; only an id and a text description.
        /// </summary>
        private int m_nID;
        public int ID
        {
            get { return m_nID; }
            set { m_nID = value; OnPropertyChanged("ID"); }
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

    }
}
