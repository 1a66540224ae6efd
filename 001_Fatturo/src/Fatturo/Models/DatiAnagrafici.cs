/*
 * Holds identity data whose XML order differs from its declaration order. The Order values write
 * IdFiscaleIVA, CodiceFiscale, Anagrafica, the three Albo fields and DataIscrizioneAlbo, then
 * RegimeFiscale last. The three properties notify through the inherited OnPropertyChanged; the
 * remaining fields do not.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Fatturo.Models
{
    [Serializable()]
    public class DatiAnagrafici : BaseClass
    {
        private IdFiscaleIVA m_cIdFiscaleIVA;
        private string m_csCodiceFiscale;
        private string _RegimeFiscale;
        #region property pubbliche

        //Partita IVA comprensiva di nazione identificativo
        [XmlElement(Order = 1)]
        public IdFiscaleIVA IdFiscaleIVA
        {
            get
            {
                return m_cIdFiscaleIVA;
            }
            set
            {
                m_cIdFiscaleIVA = value;
                OnPropertyChanged("IdFiscaleIVA");
            }
        }

        
        [XmlElement(Order = 2)]
        public string CodiceFiscale
        {
            get
            {
                return m_csCodiceFiscale;
            }
            set
            {
                m_csCodiceFiscale = value;
                OnPropertyChanged("CodiceFiscale");
            }
        }
        [XmlElement(Order = 3)]
        public Anagrafica Anagrafica;

        /// <summary>
        /// Declared before the Albo fields but given Order 8, so it is written after
        /// DataIscrizioneAlbo. When adding members, pick the Order number for where the element
        /// must appear, not where it is declared.
        /// </summary>
        [XmlElement(Order = 8)]
        public string RegimeFiscale
        {
            get
            {
                return _RegimeFiscale;
            }
            set
            {
                _RegimeFiscale = value;
                OnPropertyChanged("RegimeFiscale");
            }
        }
        [XmlElement(Order = 4)]
        public string AlboProfessionale;
        [XmlElement(Order = 5)]
        public string ProvinciaAlbo;
        [XmlElement(Order = 6)]
        public string NumeroIscrizioneAlbo;
        [XmlElement(Order = 7)]
        public string DataIscrizioneAlbo;
        #endregion
    }
}
