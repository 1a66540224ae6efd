using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Fatturo.Models
{
    /// <summary>
    /// General data. The Order values are spread across fields and properties, so the XML follows
    /// the numbers and not the source position. Order 12 is XmlIgnore'd, so TempDatiContratto is
    /// working data held only for the views.
    /// </summary>
    [Serializable()]
    public class DatiGenerali:BaseClass
    {
        private DatiGeneraliDocumento _DatiGeneraliDocumento;
        private List<DatiContratto> _DatiContratto;
        private ObservableCollection<DatiContratto> _TempDatiContratto;
        private ObservableCollection<DatiDDT> _DatiDDT;
        /// <summary>
        /// (non utilizzato) Da 2.01 ripetibile. Riferimenti a dati dell’Ordine di Acquisto
        /// </summary>
        [XmlElement(Order = 2)]
        public List<DatiOrdineAcquisto> DatiOrdineAcquisto;
        /// <summary>
        /// Da 2.01 ripetibile. I dati generali relativi a documenti
        /// emessi a fronte di convenzioni
        /// </summary>
        [XmlElement(Order = 4)]
        public List<DatiConvenzione> DatiConvenzione;
        /// <summary>
        /// Da 2.01 ripetibile. Riferimenti a dati della Ricezione
        /// </summary>
        [XmlElement(Order = 5)]
        public List<DatiRicezione> DatiRicezione;
        /// <summary>
        /// Da 2.01 ripetibile. Riferimenti a dati delle Fatture Collegate
        /// </summary>
        [XmlElement(Order = 6)]
        public List<DatiFattureCollegate> DatiFattureCollegate;

        /// <summary>
        /// (non usato) Dati Stato Avanzamento Lavoro
        /// </summary>
        [XmlElement(Order = 7)]
        public DatiSAL DatiSAL;

        /// <summary>
        /// (non usato) Dati del documento di trasporto, normalmente associato alla fatture
        /// differite
        /// </summary>
        [XmlElement(Order = 9)]
        public DatiTrasporto DatiTrasporto;

        /// <summary>
        /// Riferimento normativo che regola la fascicolazione del
        /// documento  (destinata usa futura, non utilizzata)
        /// </summary>
        [XmlElement(Order = 10), XmlIgnore]
        public string NormaDiRiferimento;
        /// <summary>
        /// Informazioni relative alla fattura di riferimento, campo
        /// obbligatorio nel caso di fattura semplificata
        /// </summary>
        [XmlElement(Order = 11)]
        public FatturaPrincipale FatturaPrincipale ;

        #region property public

        [XmlElement(Order = 1)]
        public DatiGeneraliDocumento DatiGeneraliDocumento
        {
            get
            {
                return _DatiGeneraliDocumento;
            }
            set
            {
                _DatiGeneraliDocumento = value;
                OnPropertyChanged("DatiGeneraliDocumento");
            }
        }


        /// <summary>
        /// Definizione dei riferimenti ad un eventuale contratto
        /// collegato al documento
        /// </summary>
        [XmlElement(Order = 3)]
        public List<DatiContratto> DatiContratto
        {
            get
            {
                return _DatiContratto;
            }
            set
            {
                _DatiContratto = value;
                OnPropertyChanged("DatiContratto");
            }
        }

        [XmlElement(Order = 8)]
        public ObservableCollection<DatiDDT> DatiDDT
        {
            get
            {
                return _DatiDDT;
            }
            set
            {
                _DatiDDT = value;
                OnPropertyChanged("DatiDDT");
            }
        }

        /// <summary>
        /// Editable, observable copy of the contracts. The serialized DatiContratto list must be
        /// filled from it separately.
        /// </summary>
        [XmlElement(Order = 12), XmlIgnore]
        public ObservableCollection<DatiContratto> TempDatiContratto
        {
            get
            {
                return _TempDatiContratto;
            }
            set
            {
                _TempDatiContratto = value;
                OnPropertyChanged("TempDatiContratto");
            }
        }
        #endregion
    }
}
