/*
 * Plain fields written in Order 1 to 7, with each RiferimentoNumeroLinea entry becoming its own
 * repeated element; null fields are omitted.
 */
namespace Fatturo.Models
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable()]
    public class DatiConvenzione
    {
        /// <summary>
        /// A null list writes no elements, the same as an empty one.
        /// </summary>
        [XmlElement(Order = 1)]
        public List<string> RiferimentoNumeroLinea;
        [XmlElement(Order = 2)]
        public string IdDocumento;
        [XmlElement(Order = 3)]
        public string Data;
        [XmlElement(Order = 4)]
        public string NumItem;
        [XmlElement(Order = 5)]
        public string CodiceCommessaConvenzione;
        [XmlElement(Order = 6)]
        public string CodiceCUP;
        [XmlElement(Order = 7)]
        public string CodiceCIG;
    }
}
