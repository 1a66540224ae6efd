/*
 * One plain string field, RiferimentoFase, without change notification.
 */
namespace Fatturo.Models
{
    using Fatturo.Models;
    using System;

    [Serializable()]
    public class DatiSAL
    {
        public string RiferimentoFase;
    }
}
