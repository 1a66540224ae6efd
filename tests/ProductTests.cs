/*
 * Checks that Clone carries over all three prices, comparing them as one array so that a lost
 * value in any position fails the test.
 */
using Fatturo.Models;
using Xunit;

namespace Fatturo.Tests
{
    /// <summary>
    /// Products as the catalogue's duplicate command copies them.
    /// </summary>
    public class ProductTests
    {
        [Fact]
        public void CopyKeepsAllThreePriceLists()
        {
            var product = new Product { Code = "0001", Description = "Rilievo", Price1 = 100, Price2 = 90, Price3 = 80 };

            Product copy = product.Clone();

            Assert.Equal(new[] { 100.0, 90.0, 80.0 }, new[] { copy.Price1, copy.Price2, copy.Price3 });
        }
    }
}
