/*
 * Holds one insurance fund entry: an ID with a name and a code. Each setter stores the value as
 * given, with no trimming or case change, and raises a change notice on every set, even when the
 * value is unchanged.
 */
using Fatturo.Models;

namespace Fatturo.Models
{
    /// <summary>
    /// Insurance collector funds
    /// </summary>
   public class InsuranceFund : BaseClass
    {
        private string _Code;
        private string _Name;
        private int _ID;

        public int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                OnPropertyChanged("ID");
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                OnPropertyChanged("Code");
            }
        }
    }
}
