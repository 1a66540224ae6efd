/*
 * Checks TaxCode's fiscal-code calculation and its town and province lookups through one shared
 * instance.
 */
using TaxCodeLibrary.Classes;
using Xunit;

namespace Fatturo.Tests
{
    public class TaxCodeTests
    {
        private static readonly TaxCode txCode = new TaxCode();

        // Expected codes worked out by hand with the published algorithm (DM 12/03/1974).
        [Theory]
        [InlineData("Mario", "Rossi", "01/01/1980", "M", "H501", "RSSMRA80A01H501U")]
        [InlineData("Maria", "Bianchi", "15/05/1975", "F", "F205", "BNCMRA75E55F205G")]
        [InlineData("Eva", "Fò", "10/12/1990", "M", "l219", "FOXVEA90T10L219B")]
        [InlineData("Gianfranco", "Rossi", "05/03/1985", "M", "H501", "RSSGFR85C05H501G")]
        [InlineData("Gianfranco", "Rossi", "5/3/1985", "M", "H501", "RSSGFR85C05H501G")]
        public void CalculateTaxCode_FollowsThePublishedRules(string name, string surname, string birthday, string sex, string town, string expected)
        {
            // The cases show the rules: a woman's day gains 40 (15 becomes 55), May is E, and a
            // name with four or more consonants keeps the 1st, 3rd and 4th (Gianfranco gives G, F,
            // R). A short surname is padded with X after its vowel (Fò gives FOX), the town code
            // is upper-cased (l219), and an unpadded date (5/3/1985) gives the same code as a
            // padded one.
            Assert.Equal(expected, txCode.CalculateTaxCode(name, surname, birthday, sex, town));
        }

        [Fact]
        public void CalculateTaxCode_BadDate_ReturnsTheErrorMessage()
        {
            string result = txCode.CalculateTaxCode("Mario", "Rossi", "not a date", "M", "H501");
            // Only the length is checked: any result other than a 16-character code counts as the
            // error text.
            Assert.NotEqual(16, result.Length);
        }

        [Fact]
        public void TownLookups_ByCadastralCodeAndByName()
        {
            Assert.Equal("RM", txCode.GetProvinceFromIstatCode("H501"));
            Assert.Equal("00118", txCode.GetCapFromIstatCode("H501"));
            Assert.Equal("ROMA", txCode.GetCommonFromIstatCode("H501"));
            Assert.Equal("MI", txCode.GetProvinceFromCommon("MILANO"));
            Assert.Equal("20121", txCode.GetCapFromCommon("MILANO"));
        }

        [Fact]
        public void TownLookups_UnknownValues_GiveEmptyText()
        {
            Assert.Equal("", txCode.GetProvinceFromIstatCode("ZZZZ"));
            Assert.Equal("", txCode.GetCapFromCommon("NOWHERE"));
            Assert.Equal("", txCode.GetCommonFromIstatCode("ZZZZ"));
        }

        [Fact]
        public void Tables_KeepTheLastRowOfEachSheet()
        {
            // M204 and VV are expected as the final entries of their tables, so lookups must reach
            // the last row.
            Assert.Equal("ZUNGRI", txCode.GetCommonFromIstatCode("M204"));
            Assert.Equal("VV", txCode.GetListProvinces()[txCode.GetListProvinces().Count - 1].Name);
        }
    }
}
