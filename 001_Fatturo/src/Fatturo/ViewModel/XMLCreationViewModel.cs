using Fatturo.Models;

namespace Fatturo.ViewModel
{
    /// <summary>
    /// Procedura di creazione della fattura elettronica (FatturaPA) dalla fattura aperta.
    /// </summary>
    public class XMLCreationViewModel : BaseClass
    {
        /// <summary>
        /// La fattura elettronica in costruzione.
        /// </summary>
        public FatturaElettronica invoice;
    }
}
