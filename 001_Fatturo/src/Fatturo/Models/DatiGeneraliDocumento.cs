/*
 * Collects twelve members written by XmlSerializer in Order 1 to 12, mixing string properties, a
 * nested DatiRitenuta and repeated lists. The string and DatiRitenuta setters notify through the
 * inherited OnPropertyChanged, while DatiBollo, DatiCassaPrevidenziale and ScontoMaggiorazione are
 * auto-properties that change silently. All amounts and dates are strings, so their text goes into
 * the XML exactly as set.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Fatturo.Models
{
    [Serializable()]
    public class DatiGeneraliDocumento: BaseClass
    {
        /// <summary>
        /// Starts null, and a null value is left out of the XML, so no DatiRitenuta element is
        /// written until one is assigned.
        /// </summary>
        private DatiRitenuta _DatiRitenuta;
        private string tipoDocumento;
        private string divisa;
        private string data;
        private string numero;
        private string importoTotaleDocumento;
        private string arrotondamento;
        private string causale;
        private string art73;

        [XmlElement(Order = 1)]
        public string TipoDocumento
        {
            get
            {
                return tipoDocumento;
            }
            set
            {
                tipoDocumento = value;
                OnPropertyChanged("TipoDocumento");
            }
        }
        [XmlElement(Order = 2)]
        public string Divisa
        {
            get
            {
                return divisa;
            }
            set
            {
                divisa = value;
                OnPropertyChanged("Divisa");
            }
        }
        [XmlElement(Order = 3)]
        public string Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
                OnPropertyChanged("Data");
            }
        }
        [XmlElement(Order = 4)]
        public string Numero
        {
            get
            {
                return numero;
            }
            set
            {
                numero = value;
                OnPropertyChanged("Numero");
            }
        }

        [XmlElement(Order = 5)]
        public DatiRitenuta DatiRitenuta
        {
            get
            {
                return _DatiRitenuta;
            }
            set
            {
                _DatiRitenuta = value;
                OnPropertyChanged("DatiRitenuta");
            }
        }

        /// <summary>
        /// I campi non vengono utilizzati nella rappresentazione XML della fattura.
        /// Viene calcolato a partire dai dati in Impostazioni
        /// </summary>
        [XmlElement(Order = 6)]
        public DatiBollo DatiBollo { get; set; }

        /// <summary>
        /// Each list entry is written as its own DatiCassaPrevidenziale element with no wrapper,
        /// and null or empty writes none. Adding or removing entries raises no notification.
        /// </summary>
        [XmlElement(Order = 7)]
        public List<DatiCassaPrevidenziale > DatiCassaPrevidenziale { get; set; }

        /// <summary>
        /// Same flattened list layout; replacing the list or changing its entries notifies nothing.
        /// </summary>
        [XmlElement(Order = 8)]
        public List<ScontoMaggiorazione > ScontoMaggiorazione { get; set; }

        /// <summary>
        /// Stored as given and not computed here from any other member, so whoever sets it must
        /// keep it consistent.
        /// </summary>
        [XmlElement(Order = 9)]
        public string ImportoTotaleDocumento
        {
            get
            {
                return importoTotaleDocumento;
            }
            set
            {
                importoTotaleDocumento = value;
                OnPropertyChanged("ImportoTotaleDocumento");
            }
        }
        [XmlElement(Order = 10)]
        public string Arrotondamento
        {
            get
            {
                return arrotondamento;
            }
            set
            {
                arrotondamento = value;
                OnPropertyChanged("Arrotondamento");
            }
        }
        [XmlElement(Order = 11)]
         public string Causale
        {
            get
            {
                return causale;
            }
            set
            {
                causale = value;
                OnPropertyChanged("Causale");
            }
        }

        /// <summary>
        /// Last element in the sequence; a null value is simply omitted.
        /// </summary>
        [XmlElement(Order = 12)]
        public string Art73
        {
            get
            {
                return art73;
            }
            set
            {
                art73 = value;
                OnPropertyChanged("Art73");
            }
        }
    }

}
