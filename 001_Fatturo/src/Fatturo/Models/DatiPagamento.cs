/*
 * Implements INotifyPropertyChanged directly and serializes only CondizioniPagamento and
 * DettaglioPagamento, in that order. Every other member carries XmlIgnore alongside its
 * XmlElement, so its value stays in memory for the views, never reaches the XML, and its Order
 * number has no effect. Seven properties raise PropertyChanged when set; the other members are
 * plain fields that change silently.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Fatturo.Models
{
    [Serializable()]
    public class DatiPagamento : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts null; while it stays null, the XML carries CondizioniPagamento alone.
        /// </summary>
        private DettaglioPagamento _DettaglioPagamento;
        private string condizioniPagamento;
        private string modalitaPagamento;
        private string dataRiferimentoTerminiPagamento;
        private string dataScadenzaPagamento;
        private string importoPagamento;
        private string iban;
        [XmlElement(Order = 1)]
        public string CondizioniPagamento
        {
            get
            {
                return condizioniPagamento;
            }
            set
            {
                condizioniPagamento = value;
                OnPropertyChanged("CondizioniPagamento");
            }
        }
        /// <summary>
        /// Apart from CondizioniPagamento, this is the only member that reaches the XML, so data
        /// that must be written has to be placed inside it rather than in the ignored members
        /// below.
        /// </summary>
        [XmlElement(Order = 2)]
        public DettaglioPagamento DettaglioPagamento
        {
            get
            {
                return _DettaglioPagamento;
            }
            set
            {
                _DettaglioPagamento = value;
                OnPropertyChanged("DettaglioPagamento");
            }
        }
        
        /// <summary>
        /// Plain field: assigning it notifies no view, and XmlIgnore keeps it out of the XML.
        /// </summary>
        [XmlElement(Order = 3), XmlIgnore]
         public string Beneficiario;
        /// <summary>
        /// Notifies on set, so bound views refresh, but XmlIgnore still keeps the value out of the
        /// XML.
        /// </summary>
        [XmlElement(Order = 4), XmlIgnore]
         public string ModalitaPagamento
        {
            get
            {
                return modalitaPagamento;
            }
            set
            {
                modalitaPagamento = value;
                OnPropertyChanged("ModalitaPagamento");
            }
        }
        [XmlElement(Order = 5), XmlIgnore]
         public string DataRiferimentoTerminiPagamento
        {
            get
            {
                return dataRiferimentoTerminiPagamento;
            }
            set
            {
                dataRiferimentoTerminiPagamento = value;
                OnPropertyChanged("DataRiferimentoTerminiPagamento");
            }
        }
        /// <summary>
        /// Plain string, with no parsing, validation or notification.
        /// </summary>
        [XmlElement(Order = 6), XmlIgnore]
         public string GiorniTerminiPagamento;
        [XmlElement(Order = 7), XmlIgnore]
         public string DataScadenzaPagamento
        {
            get
            {
                return dataScadenzaPagamento;
            }
            set
            {
                dataScadenzaPagamento = value;
                OnPropertyChanged("DataScadenzaPagamento");
            }
        }
        [XmlElement(Order = 8), XmlIgnore]
         public string ImportoPagamento
        {
            get
            {
                return importoPagamento;
            }
            set
            {
                importoPagamento = value;
                OnPropertyChanged("ImportoPagamento");
            }
        }
        [XmlElement(Order = 9), XmlIgnore]
         public string CodUfficioPostale;
        [XmlElement(Order = 10), XmlIgnore]
         public string CognomeQuietanzante;
        [XmlElement(Order = 11), XmlIgnore]
         public string NomeQuietanzante;
        [XmlElement(Order = 12), XmlIgnore]
         public string CFQuietanzante;
        [XmlElement(Order = 13), XmlIgnore]
         public string TitoloQuietanzante;
        [XmlElement(Order = 14), XmlIgnore]
         public string IstitutoFinanziario;
        /// <summary>
        /// Notified on change but never serialized because of XmlIgnore.
        /// </summary>
        [XmlElement(Order = 15), XmlIgnore]
         public string IBAN
        {
            get
            {
                return iban;
            }
            set
            {
                iban = value;
                OnPropertyChanged("IBAN");
            }
        }
        [XmlElement(Order = 16), XmlIgnore]
         public string ABI;
        [XmlElement(Order = 17), XmlIgnore]
         public string CAB;
        [XmlElement(Order = 18), XmlIgnore]
         public string BIC;
        [XmlElement(Order = 19), XmlIgnore]
         public string ScontoPagamentoAnticipato;
        [XmlElement(Order = 20), XmlIgnore]
         public string DataLimitePagamentoAnticipato;
        [XmlElement(Order = 21), XmlIgnore]
         public string PenalitaPagamentiRitardati;
        [XmlElement(Order = 22), XmlIgnore]
         public string DataDecorrenzaPenale;
        [XmlElement(Order = 23), XmlIgnore]
         public string CodicePagamento;

        /// <summary>
        /// Only the seven property setters raise this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copy the delegate so the null check and the invocation see the same handler list.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
