/*
 * Three string properties, written by XmlSerializer in Order 1 to 3, each raising PropertyChanged
 * with its own name when assigned.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Fatturo.Models
{
    [Serializable()]
    public class DatiDDT
    {
        private string numeroDDT;
        private string dataDDT;
        /// <summary>
        /// A single string, unlike the List&lt;string&gt; used for RiferimentoNumeroLinea in
        /// DatiConvenzione, so each instance writes at most one such element.
        /// </summary>
        private string riferimentoNumeroLinea;
        [XmlElement(Order = 1)]
        public string NumeroDDT
        {
            get
            {
                return numeroDDT;
            }
            set
            {
                numeroDDT = value;
                OnPropertyChanged("NumeroDDT");
            }
        }
        [XmlElement(Order = 2)]
        public string DataDDT
        {
            get
            {
                return dataDDT;
            }
            set
            {
                dataDDT = value;
                OnPropertyChanged("DataDDT");
            }
        }
        [XmlElement(Order = 3)]
        public string RiferimentoNumeroLinea
        {
            get
            {
                return riferimentoNumeroLinea;
            }
            set
            {
                riferimentoNumeroLinea = value;
                OnPropertyChanged("RiferimentoNumeroLinea");
            }
        }

        /// <summary>
        /// Subscribers attach here directly; only the three setters raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copy to a local so the null test and the call use the same delegate instance.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
