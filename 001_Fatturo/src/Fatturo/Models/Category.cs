/*
 * Holds a category as an ID and a description; each setter stores the value and then calls
 * OnPropertyChanged with the property name, with no check that the value changed.
 */
namespace Fatturo.Models
{
    public class Category : BaseClass
    {
        #region ID
        private int m_nID;
        public int ID
        {
            get { return m_nID; }
            set { m_nID = value; OnPropertyChanged("ID"); }
        }
        #endregion

        #region Description
        private string m_csDescription;

        public string Description
        {
            get { return m_csDescription; }
            set { m_csDescription = value; OnPropertyChanged("Description"); }
        }
        #endregion


        #region Constructor
        public Category()
        {
        }
        #endregion
    }
}
