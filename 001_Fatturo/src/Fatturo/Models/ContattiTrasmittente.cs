/*
 * Two plain strings, Telefono then Email, with no change notification.
 */
namespace Fatturo.Models
{
    using System;

    [Serializable()]
    public class ContattiTrasmittente
    {

        public string Telefono ;
        public string Email ;

    }
}
