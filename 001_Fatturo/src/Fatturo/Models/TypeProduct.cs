namespace Fatturo.Models
{
    /// <summary>
    /// Tipologia oggetto
    /// </summary>
    public enum TypeProduct
    {
        /// <summary>
        /// Servizio
        /// </summary>
        kService = 0,
        /// <summary>
        /// Articolo
        /// </summary>
        kArticle
    }
}
