/*
 * Pairs a DatiAnagrafici block, which notifies when replaced, with a plain Sede field;
 * XmlSerializer writes them in that order.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Fatturo.Models
{
    [Serializable()]
    public class CessionarioCommittente : BaseClass
    {
        private DatiAnagrafici m_cDatiAnagrafici;
        #region Property Pubbliche
        [XmlElement(Order = 1)]
        public DatiAnagrafici DatiAnagrafici
        {
            get { return m_cDatiAnagrafici; }
            set
            {
                m_cDatiAnagrafici = value;
                OnPropertyChanged("DatiAnagrafici");
            }
        }

       
        [XmlElement(Order = 2)]
        public Sede Sede;
        #endregion
    }
}
