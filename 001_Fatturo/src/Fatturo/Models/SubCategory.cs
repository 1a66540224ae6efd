/*
 * Holds a subcategory as an ID and a description, referenced by Product through CurSubCategory;
 * each setter stores the value and calls OnPropertyChanged even when it is unchanged.
 */
namespace Fatturo.Models
{
    public class SubCategory : BaseClass
    {
        #region ID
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


        #region Constructor
        public SubCategory()
        {
        }
        #endregion
    }
}
