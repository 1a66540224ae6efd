using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Fatturo.Models
{
    /// <summary>
    /// Article code. It implements INotifyPropertyChanged itself rather than through BaseClass, and no XmlElement
    /// orders, so declaration order sets the XML order.
    /// </summary>
    [Serializable()]
    public class CodiceArticolo : INotifyPropertyChanged
    {
        private string codiceTipo;
        private string codiceValore;

        /// <summary>
        /// Tipologia della codifica utilizzata. Valori ammessi: EAN, ecc. 
        /// </summary>
        public string CodiceTipo
        {
            get { return codiceTipo; }
            set
            {
                codiceTipo = value;
                OnPropertyChanged("CodiceTipo");
            }
        }

        /// <summary>
        /// Valore alfa esadecimale che rispetta le regole del tipo. (EAN esempio: 5901234123457).
        /// Proprietà Obbligatoria(!!!)
        /// </summary>
        public string CodiceValore
        {
            get { return codiceValore; }
            set
            {
                codiceValore = value;
                OnPropertyChanged("CodiceValore");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, 
                    new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
