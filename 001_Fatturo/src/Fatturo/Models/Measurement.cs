/*
 * Holds a unit of measure as an ID and a description; each setter stores the value unconditionally
 * and then calls OnPropertyChanged with the matching property name.
 */
namespace Fatturo.Models
{
    public class Measurement : BaseClass
    {
        #region ID Property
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
