using System;
using System.Xml;
using System.Xml.Serialization;

namespace Fatturo.Models
{
    /// <summary>
    /// Withholding tax. The Order values, not the declaration order, put TipoRitenuta first and
    /// CausalePagamento last.
    /// </summary>
    [Serializable()]
    public class DatiRitenuta : BaseClass
    {
        private string _TipoRitenuta;
        private string _CausalePagamento;

        /// <summary>
        /// Valore della ritenuta
        /// </summary>
        [XmlElement(Order = 2)]
        public string  ImportoRitenuta;

        /// <summary>
        /// Aliquota a cui corrisponde la ritenuta
        /// </summary>
        [XmlElement(Order = 3)]
        public string AliquotaRitenuta;

        /// <summary>
        /// Formato alfa numerico; RT01 per persone fisiche, RT02 per persone giuridiche
        /// </summary>
        [XmlElement(Order = 1)]
        public string TipoRitenuta
        {
            get
            {
                return _TipoRitenuta;
            }
            set
            {
                _TipoRitenuta = value;
                OnPropertyChanged("TipoRitenuta");
            }
        }

        /// <summary>
        /// Codice stabilito a livello nazionale dalla sola Agenzia delle Entrate
        /// </summary>
        [XmlElement(Order = 4)]
        public string CausalePagamento
        {
            get
            {
                return _CausalePagamento;
            }
            set
            {
                _CausalePagamento = value;
                OnPropertyChanged("CausalePagamento");
            }
        }

    }
}
