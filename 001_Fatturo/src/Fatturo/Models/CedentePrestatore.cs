/*
 * Holds a tree of nested parts that XmlSerializer writes in the Order given on each member. Only
 * DatiAnagrafici and RiferimentoAmministrazione raise notifications through the inherited
 * OnPropertyChanged. Sede, StabileOrganizzazione, IscrizioneREA and Contatti are plain fields, so
 * replacing them updates no bound view.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Fatturo.Models
{
    ///<summary>
    ///Dati Cedente. Dati relativi al soggetto che effettua l’operazione (emette la fattura) . (1.1)
    ///</summary>
    [Serializable()]
    public class CedentePrestatore : BaseClass
    {
        private DatiAnagrafici _DatiAnagrafici;
        private string _RiferimentoAmministrazione;

        [XmlElement(Order = 1)]
        public DatiAnagrafici DatiAnagrafici
        {
            get
            {
                return _DatiAnagrafici;
            }
            set
            {
                _DatiAnagrafici = value;
                OnPropertyChanged("DatiAnagrafici");
            }
        }
        /// <summary>
        /// A field left null is omitted from the written XML rather than emitted empty.
        /// </summary>
        [XmlElement(Order = 2)]
        public Sede Sede ;
        [XmlElement(Order = 3)]
        public StabileOrganizzazione StabileOrganizzazione ;
        [XmlElement(Order = 4)]
        public IscrizioneREA IscrizioneREA;

        [XmlElement(Order = 5)]
        public Contatti Contatti ;
        /// <summary>
        /// Dati relativi all’ufficio di appartenenza
        /// </summary>
        [XmlElement(Order = 6)]
        public string RiferimentoAmministrazione
        {
            get
            {
                return _RiferimentoAmministrazione;
            }
            set
            {
                _RiferimentoAmministrazione = value;
                OnPropertyChanged("RiferimentoAmministrazione");
            }
        }
  
    }
}
