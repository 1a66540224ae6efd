/*
 * Holds one contract reference for XML serialization and binding, with every property notifying
 * through the inherited OnPropertyChanged. RiferimentoNumeroLinea is the only collection written,
 * as repeated elements. XmlIgnore keeps Tipo and DescrizioneProdotti out of the XML, so they exist
 * only in memory.
 */
namespace Fatturo.Models
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;

    [Serializable()]
    public class DatiContratto : BaseClass
    {
        /// <summary>
        /// All these backing fields start null except riferimentoNumeroLinea, which the constructor
        /// fills.
        /// </summary>
        string tipo, idDoc, data, codiceCUP, numItem, codiceCIG, codiceCommessaConvenzione;
        ObservableCollection<string> riferimentoNumeroLinea;
        List<string> descrizioneProdotti;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. Creating the collection here lets
        /// callers add line numbers at once, with no null check.
        /// </summary>
        public DatiContratto()
        {
            RiferimentoNumeroLinea = new ObservableCollection<string>();
        }

        /// <summary>
        /// With XmlElement on the collection, each string is written as its own
        /// RiferimentoNumeroLinea element with no wrapper; an empty collection writes none.
        /// </summary>
        [XmlElement(Order = 1)]
        public ObservableCollection<string> RiferimentoNumeroLinea
        {
            get { return riferimentoNumeroLinea; }
            set
            {
                riferimentoNumeroLinea = value;
                OnPropertyChanged("RiferimentoNumeroLinea");
            }
        }
        /// <summary>
        /// XmlIgnore takes effect over XmlElement here, so Order 2 never appears in the output and
        /// IdDocumento follows the line numbers directly.
        /// </summary>
        [XmlElement(Order = 2), XmlIgnore]
        public string Tipo
        {
            get { return tipo; }
            set
            {
                tipo = value;
                OnPropertyChanged("Tipo");
            }
        }
        [XmlElement(Order = 3)]
        public string IdDocumento
        {
            get { return idDoc; }
            set
            {
                idDoc = value;
                OnPropertyChanged("IdDocumento");
            }
        }
        [XmlElement(Order = 4)]
        public string Data
        {
            get { return data; }
            set
            {
                data = value;
                OnPropertyChanged("Data");
            }
        }
        [XmlElement(Order = 5)]
        public string NumItem
        {
            get { return numItem; }
            set
            {
                numItem = value;
                OnPropertyChanged("NumItem");
            }
        }
        [XmlElement(Order = 6)]
        public string CodiceCommessaConvenzione
        {
            get { return codiceCommessaConvenzione; }
            set
            {
                codiceCommessaConvenzione = value;
                OnPropertyChanged("CodiceCommessaConvenzione");
            }
        }
        [XmlElement(Order = 7)]
        public string CodiceCUP
        {
            get { return codiceCUP; }
            set
            {
                codiceCUP = value;
                OnPropertyChanged("CodiceCUP");
            }
        }
        [XmlElement(Order = 8)]
        public string CodiceCIG
        {
            get { return codiceCIG; }
            set
            {
                codiceCIG = value;
                OnPropertyChanged("CodiceCIG");
            }
        }

        /// <summary>
        /// Kept out of the XML and not created by the constructor, so reads return null until a
        /// list is assigned.
        /// </summary>
        [XmlIgnore]
        public List<string> DescrizioneProdotti
        {
            get { return descrizioneProdotti; }
            set
            {
                descrizioneProdotti = value;
                OnPropertyChanged("DescrizioneProdotti");
            }
        }
    }
}
