using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Torrilix.Utilities.OEX;
using Xunit;

namespace BELRAVEL.Tests
{
    /// <summary>
    /// Tests that create files in the current directory of the test run; they run alone, after the parallel tests.
    /// </summary>
    [CollectionDefinition("CurrentDirectory", DisableParallelization = true)]
    public class CurrentDirectoryCollection
    {
    }

    /// <summary>
    /// The price list path is hard-coded Windows-style; under Mono it is a relative file name with backslashes,
    /// i.e. a file of that literal name in the current directory. Each test writes it (or not) and deletes it afterwards.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class AlnoraHelperTests : IDisposable
    {
        /// <summary>
        /// The tests depend on this being the path the price list is read from. On Windows it is an
        /// absolute path; under Mono the backslashes make it one file name in the current
        /// directory.
        /// </summary>
        private const string PriceList = "C:\\EasternGraphics\\torrilix\\basics\\1\\price_list_article.csv";

        public AlnoraHelperTests()
        {
            // xUnit creates a new instance for every test, so each test starts without a price
            // list even if an earlier run left one behind. File.Delete does nothing when the file
            // is missing.
            File.Delete(PriceList);
        }

        public void Dispose()
        {
            // Removes the file again so the next test in the collection does not see it.
            File.Delete(PriceList);
        }

        private static void WritePriceList(params string[] lines)
        {
            File.WriteAllLines(PriceList, lines);
        }

        private static SimpleArticleConfiguration Config(string classId, string optionId, string valueId)
        {
            return new SimpleArticleConfiguration { ClassID = classId, OptionID = optionId, ValueID = valueId };
        }

        // J16: the configuration article number comes from the price list line of the article whose configuration matches.
        [Fact]
        public void ConfigurationArticleNumberComesFromMatchingPriceListLine()
        {
            // Fields used here: the article number first, the configuration fourth as OPTION.VALUE
            // pairs joined by '|', and the configuration article number sixth. The other fields
            // are placeholders.
            WritePriceList("ART-1;x;x;COLOR.RED|WIDTH.120;x;ART-1-R120");

            string result = AlnoraHelper.GetConfigurationArticleNo("ART-1", "ART-1", new List<SimpleArticleConfiguration> { Config("C", "COLOR", "RED"), Config("C", "WIDTH", "120") }, out int count);

            Assert.Equal("ART-1-R120", result);
            // Count is the number of options in the taken line, here COLOR and WIDTH.
            Assert.Equal(2, count);
            // the price list is closed again: it can be opened for writing alone
            new FileStream(PriceList, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        // Every option of a line must be set (as OPTION.VALUE or CLASS.OPTION.VALUE); lines of other articles and lines
        // with an option not set are passed over, the first fitting line wins.
        [Fact]
        public void OnlyALineWhoseOptionsAreAllSetIsTaken()
        {
            // Passed over: the first line belongs to another article, and the second needs
            // WIDTH.160 while 120 is set. The third line matches through the CLASS.OPTION.VALUE
            // form and wins over the fourth, which also fits.
            WritePriceList(
                "ART-2;x;x;COLOR.RED;x;OTHER-ARTICLE",
                "ART-1;x;x;COLOR.RED|WIDTH.160;x;WRONG-WIDTH",
                "ART-1;x;x;CLS.COLOR.RED;x;ART-1-RED",
                "ART-1;x;x;COLOR.RED;x;SECOND-FIT");
            var configuration = new List<SimpleArticleConfiguration> { Config("CLS", "COLOR", "RED"), Config("CLS", "WIDTH", "120") };

            Assert.Equal("ART-1-RED", AlnoraHelper.GetConfigurationArticleNo("ART-1", "DEFAULT", configuration, out int count));
            // Only COLOR is named by the taken line, so one option is counted.
            Assert.Equal(1, count);
        }

        // Without a fitting line, and without a price list, the default number is returned with no option counted.
        [Fact]
        public void DefaultIsReturnedWithoutFittingLineOrPriceList()
        {
            var configuration = new List<SimpleArticleConfiguration> { Config("C", "COLOR", "BLUE") };
            // The constructor deleted the price list, so this call runs with no file at all.
            Assert.Equal("DEFAULT", AlnoraHelper.GetConfigurationArticleNo("ART-1", "DEFAULT", configuration, out int withoutList));
            Assert.Equal(0, withoutList);

            WritePriceList("ART-1;x;x;COLOR.RED;x;ART-1-RED");
            // The only line needs COLOR.RED, but BLUE is set.
            Assert.Equal("DEFAULT", AlnoraHelper.GetConfigurationArticleNo("ART-1", "DEFAULT", configuration, out int withoutFit));
            Assert.Equal(0, withoutFit);
        }

        // The export writes the configurations that the price list line names into the PRIN text, the others once each
        // into the ADDI text; prices, values and rates of zero are written as 0.
        [Fact]
        public void ExportSplitsTheConfigurationTextsAtThePriceListLine()
        {
            WritePriceList("ART-1;x;x;COLOR.RED;x;ART-1-R");
            var article = new SimpleArticle { BaseArticleNumber = "ART-1", Currency = "EUR" };
            foreach (string[] option in new[] { new[] { "COLOR", "RED", "rot" }, new[] { "WIDTH", "120", "120 cm" } })
            {
                SimpleArticleConfiguration configuration = Config("C", option[0], option[1]);
                configuration.LanguageTexts.Add(new SimpleArticleConfigurationText { LanguageIso = "de", OptionText = option[0], ValueText = option[2] });
                article.Configurations.Add(configuration);
            }
            article.Texts.Add(new SimpleArticleText { LanguageIso = "de", Type = "ARTS", Text = "Sofa" });
            article.Discounts.Add(new SimpleArticleDiscount { Text = "Aktion" });
            var oex = new XmlDocument();

            // The export is built without an application; the test relies on AddDocItem needing
            // none for this article.
            XmlNode item = new SimpleOexExport(null).AddDocItem(oex.AppendChild(oex.CreateElement("oexDocument")), article);

            string[] Values(string xpath) => item.SelectNodes(xpath).Cast<XmlNode>().Select(n => n.InnerText).ToArray();
            Assert.Equal(new[] { "ART-1-R" }, Values("vConfigurationArticleNo"));
            // The ARTS text leads the PRIN texts, followed by the value text of COLOR, the option
            // the price list line names.
            Assert.Equal(new[] { "Sofa", "rot" }, Values("itmText[vTextType='PRIN']/vTextContent"));
            // For WIDTH, the option value and its value text are joined by a space: "120" + " " +
            // "120 cm".
            Assert.Equal(new[] { "120 120 cm", "" }, Values("itmText[vTextType='ADDI']/vTextContent"));
            Assert.Equal(new[] { "SGRO", "DISI", "SNET", "TGRO", "TNET" }, Values("itmPricing/vConditionType"));
            // The article sets no prices, so all five conditions come out as 0.
            Assert.Equal(new[] { "0", "0", "0", "0", "0" }, Values("itmPricing/vConditionValue"));
            Assert.Equal(new[] { "0" }, Values("itmPricing/vConditionRate"));
        }
    }
}
