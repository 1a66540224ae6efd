using System;
using System.Xml.Serialization;

namespace Fatturo.Models
{
    /// <summary>
    /// Stamp duty data. An absent ImportoBollo is handled elsewhere, so null here is valid.
    /// </summary>
    [Serializable]
    public class DatiBollo
    {
        public string NumeroBollo;
        /// <summary>
        /// Se non presente, il campo viene gestito prendendo il valore dalle impostazioni di Fatturo
        /// </summary>
        public string ImportoBollo;
        
    }
}
