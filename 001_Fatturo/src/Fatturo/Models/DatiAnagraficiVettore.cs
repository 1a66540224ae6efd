/*
 * Same identity fields as DatiAnagrafici, but as plain fields with no notification and no Order,
 * so declaration order sets the XML order.
 */
namespace Fatturo.Models
{
    using Fatturo.Models;
    using System;

    [Serializable()]
    public class DatiAnagraficiVettore
    {
        public IdFiscaleIVA IdFiscaleIVA;
        public string CodiceFiscale;
        public Anagrafica Anagrafica;
        public string AlboProfessionale;
        public string ProvinciaAlbo;
        public string NumeroIscrizioneAlbo;
        public string DataIscrizioneAlbo;
        public string RegimeFiscale;
    }
}
