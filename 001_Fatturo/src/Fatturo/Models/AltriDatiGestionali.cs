using System;
using System.Xml.Serialization;

namespace Fatturo.Models
{
    /// <summary>
    /// Optional management data. It has no XmlElement orders, so the serializer writes members in
    /// declaration order, and reordering these properties changes the XML.
    /// </summary>
    [Serializable()]
    public class AltriDatiGestionali : BaseClass
    {
        private string tipoDato;
        private string riferimentoTesto;
        private string riferimentoNumero;
        private string riferimentoData;

        /// <summary>
        /// Chiave che definisce la tipologia dei dati.
        /// Es: PERBASEPREMIO- FAPERBASEPREMIO - OPEROSA - UFFICIO- UFFICIO_NUM - TOTIMPIANTI
        /// - CONSOLIDATO- SERVIZIO
        ///</summary>
        public string TipoDato
        {
            get { return tipoDato; }
            set
            {
                tipoDato = value;
                OnPropertyChanged("TipoDato");
            }
        }

        /// <summary>
        /// Qualsiasi indicazione espressa in formato testuale.
        /// Può riportare informazioni desunte dal documento 
        /// originale o in generale ogni notizia utile a chiarimento di operazioni o modalità di 
        /// imputazione diversamente non classificabili. 
        ///</summary>
        public string RiferimentoTesto
        {
            get { return riferimentoTesto; }
            set
            {
                riferimentoTesto = value;
                OnPropertyChanged("RiferimentoTesto");
            }
        }

        /// <summary>
        /// Valore numerico, mappato con un decimale massimo di 20 e una mantissa di 11 cifre. 
        /// </summary>
        public string RiferimentoNumero
        {
            get { return riferimentoNumero; }
            set
            {
                riferimentoNumero = value;
                OnPropertyChanged("RiferimentoNumero");
            }
        }

        /// <summary>
        /// Data Formato ISO 8601:2004. Formato YYYY-MM-DD
        ///</summary>
        public string RiferimentoData
        {
            get { return riferimentoData; }
            set
            {
                riferimentoData = value;
                OnPropertyChanged("RiferimentoData");
            }
        }
    }
}
