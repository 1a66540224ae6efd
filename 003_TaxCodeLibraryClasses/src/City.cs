namespace TaxCodeLibrary.Classes
{
    /// <summary>
    /// One row of the "Cities" sheet. TaxCode's constructor trims Name and Province and upper-cases them,
    /// and trims IstatCode and CAP.
    /// </summary>
    public class City
    {
        public string Name { get; set; }

        public string IstatCode { get; set; }

        public string Province { get; set; }

        public string CAP { get; set; }
    }
}
