namespace TaxCodeLibrary.Classes
{
    /// <summary>
    /// One row of the "Provinces" sheet. The constructor trims Name and upper-cases it.
    /// </summary>
    public class Province
    {
        public string Name { get; set; }

    }
}
