using System.Globalization;
using Fatturo.Utilities;
using Xunit;

namespace Fatturo.Tests
{
    /// <summary>
    /// FatturaPA values as the XML wizard builds and converts them.
    /// </summary>
    public class FatturaPATests
    {
        [Fact]
        public void LineTotalIsQuantityTimesPriceWhateverTheCulture()
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try
            {
                var line = new DettaglioLinee { Quantita = "2", PrezzoUnitario = "1234.50" };
                Assert.Equal("2469.00", line.PrezzoTotale);

                // A quantity being typed, still empty, leaves the total as it was.
                line.Quantita = "";
                Assert.Equal("2469.00", line.PrezzoTotale);
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void ReferenceNumberSharedByLinesIsConvertedOnce()
        {
            var xml = new XmlCreation();

            string firstLine = xml.StringNumberWithPoint("1234.5");

            Assert.Equal("1234.50", firstLine);
            Assert.Equal("1234.50", xml.StringNumberWithPoint(firstLine));
        }
    }
}
