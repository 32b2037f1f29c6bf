// Stand-in for the host program's COM API (namespaces OBKServer and EAICOM), not the real host.
// The catalog manager: a small catalog read from catalog.csv beside the OBKServer assembly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using EAICOM;

namespace OBKServer.Host
{
    /// <summary>
    /// Looks articles up in the catalog file. Lines are ';'-separated:
    /// ManufacturerId;ManufacturerName;SeriesId;SeriesName;ArticleNumber;ShortText;Component=Amount;...
    /// (sales price components, amounts with '.' as decimal point); lines starting with '#' are comments.
    /// </summary>
    internal class HostCatalogManager : CatalogManager
    {
        private readonly List<HostCatalogArticle> articles;

        public HostCatalogManager(string path)
        {
            articles = File.ReadAllLines(path)
                .Where(line => line.Trim().Length > 0 && !line.StartsWith("#", StringComparison.Ordinal))
                .Select(Parse)
                .ToList();
        }

        /// <summary>catalog.csv beside the OBKServer assembly (its original place, also under shadow copying).</summary>
        public static string DefaultPath
            => Path.Combine(Path.GetDirectoryName(new Uri(typeof(HostCatalogManager).Assembly.CodeBase).LocalPath), "catalog.csv");

        /// <summary>The catalog article; throws a COMException for an article that is not in the catalog.</summary>
        public object LookupArticle(string manufacturerId, string seriesId, string articleNumber, string variantCode, out Catalog catalog)
        {
            HostCatalogArticle article = articles.FirstOrDefault(a =>
                a.ManufacturerId == manufacturerId && a.SeriesId == seriesId && a.ArticleNumber == articleNumber);
            if (article == null)
                throw new COMException($"Article {manufacturerId}/{seriesId}/{articleNumber} is not in the catalog.");
            catalog = new HostCatalog(manufacturerId + "/" + seriesId);
            return article;
        }

        private static HostCatalogArticle Parse(string line)
        {
            string[] fields = line.Split(';');
            List<HostSalesPrice> components = fields.Skip(6)
                .Select(field => field.Split('='))
                .Select(pair => new HostSalesPrice(pair[0], decimal.Parse(pair[1], CultureInfo.InvariantCulture)))
                .ToList();
            return new HostCatalogArticle(fields[0], fields[1], fields[2], fields[3], fields[4], fields[5], components);
        }
    }

    internal class HostCatalog : Catalog
    {
        public HostCatalog(string package)
        {
            Package = package;
        }

        public object Package { get; }
    }

    /// <summary>An article of the catalog.</summary>
    internal class HostCatalogArticle : PDBNode
    {
        public HostCatalogArticle(string manufacturerId, string manufacturerName, string seriesId, string seriesName,
            string articleNumber, string shortText, IList<HostSalesPrice> salesPriceComponents)
        {
            ManufacturerId = manufacturerId;
            ManufacturerName = manufacturerName;
            SeriesId = seriesId;
            SeriesName = seriesName;
            ArticleNumber = articleNumber;
            ShortText = shortText;
            SalesPriceComponents = salesPriceComponents;
        }

        public string ManufacturerId { get; }

        public string ManufacturerName { get; }

        public string SeriesId { get; }

        public string SeriesName { get; }

        public string ArticleNumber { get; }

        public string ShortText { get; }

        public IList<HostSalesPrice> SalesPriceComponents { get; }
    }
}
