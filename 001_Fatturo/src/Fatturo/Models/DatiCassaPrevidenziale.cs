/*
 * Eight string properties, each backed by a private field, are written by XmlSerializer in Order 1
 * to 8, and each raises PropertyChanged with its own name when set. Values are kept as text, so
 * amounts and rates reach the XML exactly as assigned, with no parsing or rounding.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Fatturo.Models
{
    [Serializable()]
    public class DatiCassaPrevidenziale
    {
        /// <summary>
        /// Each backing field starts null, and a property still null at serialization is omitted
        /// from the XML.
        /// </summary>
        private string tipoCassa;
        private string alCassa;
        private string importoContributoCassa;
        private string imponibileCassa;
        private string aliquotaIVA;
        private string ritenuta;
        private string natura;
        private string riferimentoAmministrazione;
        [XmlElement(Order = 1)]
        public string TipoCassa
        {
            get
            {
                return tipoCassa;
            }
            set
            {
                tipoCassa = value;
                // Raised on every assignment, even when the new value equals the old one.
                OnPropertyChanged("TipoCassa");
            }
        }
        [XmlElement(Order = 2)]
        public string AlCassa
        {
            get
            {
                return alCassa;
            }
            set
            {
                alCassa = value;
                OnPropertyChanged("AlCassa");
            }
        }

        [XmlElement(Order = 3)]
        public string ImportoContributoCassa
        {
            get
            {
                return importoContributoCassa;
            }
            set
            {
                importoContributoCassa = value;
                OnPropertyChanged("ImportoContributoCassa");
            }
        }
        [XmlElement(Order = 4)]
        public string ImponibileCassa
        {
            get
            {
                return imponibileCassa;
            }
            set
            {
                imponibileCassa = value;
                OnPropertyChanged("ImponibileCassa");
            }
        }
        [XmlElement(Order = 5)]
        public string AliquotaIVA
        {
            get
            {
                return aliquotaIVA;
            }
            set
            {
                aliquotaIVA = value;
                OnPropertyChanged("AliquotaIVA");
            }
        }
        [XmlElement(Order = 6)]
        public string Ritenuta
        {
            get
            {
                return ritenuta;
            }
            set
            {
                ritenuta = value;
                OnPropertyChanged("Ritenuta");
            }
        }
        [XmlElement(Order = 7)]
        public string Natura
        {
            get
            {
                return natura;
            }
            set
            {
                natura = value;
                OnPropertyChanged("Natura");
            }
        }
        [XmlElement(Order = 8)]
         public string RiferimentoAmministrazione
        {
            get
            {
                return riferimentoAmministrazione;
            }
            set
            {
                riferimentoAmministrazione = value;
                OnPropertyChanged("RiferimentoAmministrazione");
            }
        }

        /// <summary>
        /// Subscribers attach to this event directly; the setters above are its only source.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared by all eight setters. It passes the caller's string unchanged, so each setter's
        /// name string must match its property name for bound views to refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // The local copy means a handler removed between the null test and the call is still
            // invoked once, rather than the call failing on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
