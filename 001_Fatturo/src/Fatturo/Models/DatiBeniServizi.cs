using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Fatturo.Models
{
    /// <summary>
    /// Line details come first and the summaries second. Only the lines collection notifies when it
    /// is replaced, while DatiRiepilogo is a plain List.
    /// </summary>
    [Serializable()]
    public class DatiBeniServizi : BaseClass
    {
        private ObservableCollection<DettaglioLinee> _DettaglioLinee;
        /// <summary>
        /// Dati di dettaglio di linee di fattura.
        /// </summary>
        [XmlElement(Order = 1)]
        public ObservableCollection<DettaglioLinee> DettaglioLinee
        {
            get
            {
                return _DettaglioLinee;
            }
            set
            {
                _DettaglioLinee = value;
                OnPropertyChanged("DettaglioLinee");
            }
        }
        /// <summary>
        /// Dati di riepilogo per distinti valori del campo AliquotaIVA per le riga di tipo DettaglioLinee.
        /// Riporta in particolare: descrizione delle aliquote, importo imponibile e della relativa 
        /// posta, somma dell’imposta totale, informazioni sull’esigibilità, sulla norma di
        /// esenzione, sul regime fiscale applicato.
        /// </summary>
        [XmlElement(Order = 2)]
        public List<DatiRiepilogo> DatiRiepilogo;
    }
}
