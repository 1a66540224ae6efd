namespace Fatturo.Models
{
    using System;

    /// <summary>
    /// Plain public fields with no change notification, so bound views do not refresh when these
    /// are edited. The fields serialize under their own names; cognome is written as Cognome.
    /// </summary>
    [Serializable()]
    public class Anagrafica
    {
        /// <summary>
        /// (Obbligatorio in alternativa al Nome e Cognome, non ripetibile. 
        /// Sede legale, denominazione, ragione sociale)
        /// </summary>
        public string Denominazione ;
        /// <summary>
        /// (Obbligatorio in alternativa alla Deominazione. Max 60 caratteri)
        /// </summary>
        public string Nome ;
        /// <summary>
        /// (Obbligatorio in alternativa alla Deominazione. Max 50 caratteri)
        /// </summary>
        [System.Xml.Serialization.XmlElement("Cognome")]
        public string cognome ;
        /// <summary>
        /// Formato stringa libera
        /// </summary>
        public string Titolo;
        /// <summary>
        /// Codice EORI (Economic Operators Registration and Identification). Registro delle anagrafiche
        /// degli operatori economici
        /// </summary>
        public string CodEORI;
    }
}
