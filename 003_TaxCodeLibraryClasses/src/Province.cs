namespace TaxCodeLibrary.Classes
{
    /// <summary>
    /// One row of the "Provinces" sheet. TaxCode's constructor trims Name and upper-cases it.
    /// </summary>
    public class Province
    {
        public string Name { get; set; }

    }
}
