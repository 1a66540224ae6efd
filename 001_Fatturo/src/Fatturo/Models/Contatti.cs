/*
 * Three plain string fields, serialized under their names, without notification.
 */
namespace Fatturo.Models
{
    using System;

    [Serializable()]
    public class Contatti
    {
        public string Telefono ;
        public string Fax ;
        public string Email ;
    }
}
