// Stand-in for the host program's COM API (namespaces OBKServer and EAICOM), not the real host.
// Article and basket calculations. Prices and discounts are returned in the host's shape
// (HOST-API.md §4.3): object[] { -, -, { percentage flag, { percentage } }, { amount flag, { amount, currency } } }
// with boxed Int32 flags (3 = set) and decimal values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EAICOM;

namespace OBKServer.Host
{
    internal static class PriceValue
    {
        private const int Set = 3;
        private const int NotSet = 0;

        public static object[] Create(decimal? percentage, decimal? amount, string currency)
            => new object[]
            {
                null,
                null,
                new object[] { percentage.HasValue ? Set : NotSet, new object[] { percentage ?? 0m } },
                new object[] { amount.HasValue ? Set : NotSet, new object[] { amount ?? 0m, currency } }
            };

        public static object[] Amount(decimal amount, string currency) => Create(null, amount, currency);
    }

    /// <summary>A named sales price component of a catalog article.</summary>
    internal class HostSalesPrice : SalesPrice
    {
        public HostSalesPrice(string name, decimal amount)
        {
            Name = name;
            Amount = amount;
        }

        public string Name { get; }

        public decimal Amount { get; }
    }

    /// <summary>
    /// Prices of one article. Single prices are those set by the code; unset, the sales price is the
    /// sum of the catalog's sales price components, the net price is the sales price, purchase prices are 0.
    /// Total values are single values times the quantity. No article discounts: the code sets none.
    /// </summary>
    internal class HostArticleCalculation : ArticleCalculation3, ArticleCalculation4
    {
        private readonly HostArticle article;
        private readonly IList<HostSalesPrice> salesPriceComponents;
        private decimal? grossPurchasePrice;
        private decimal? purchasePrice;
        private decimal? salesPrice;
        private decimal? netPrice;

        public HostArticleCalculation(HostArticle article, IList<HostSalesPrice> salesPriceComponents)
        {
            this.article = article;
            this.salesPriceComponents = salesPriceComponents;
        }

        public double Quantity
        {
            get => article.Quantity;
            set => article.Quantity = value;
        }

        public int NumSalesPriceComponents => salesPriceComponents.Count;

        public int NumDiscounts => 0;

        public int NumVendorDiscounts => 0;

        internal decimal SinglePurchasePrice => purchasePrice ?? 0m;

        internal decimal SingleSalesPrice => salesPrice ?? salesPriceComponents.Sum(c => c.Amount);

        internal decimal SingleNetPrice => netPrice ?? SingleSalesPrice;

        private decimal TotalNetPrice => SingleNetPrice * (decimal)article.Quantity;

        private decimal Vat => article.Basket.Vat;

        private string Currency => article.Basket.Currency;

        public SalesPrice GetSalesPriceComponent(int index) => salesPriceComponents[index];

        public string GetSalesPriceComponentName(int index) => salesPriceComponents[index].Name;

        public void SetSingleGrossPurchasePrice(object price) => grossPurchasePrice = ToDecimal(price);

        public void SetSinglePurchasePrice(object price) => purchasePrice = ToDecimal(price);

        public void SetSingleSalesPrice(object price) => salesPrice = ToDecimal(price);

        public void SetSingleNetPrice(object price) => netPrice = ToDecimal(price);

        public object GetGrossPurchasePrice() => PriceValue.Amount(grossPurchasePrice ?? 0m, Currency);

        public object GetPurchasePrice() => PriceValue.Amount(SinglePurchasePrice, Currency);

        public object GetSalesPrice() => PriceValue.Amount(SingleSalesPrice, Currency);

        public object GetNetPrice() => PriceValue.Amount(SingleNetPrice, Currency);

        public object GetPositionNetPrice() => PriceValue.Amount(TotalNetPrice, Currency);

        /// <param name="total">true: for the quantity, false: single</param>
        public object GetNetPrice2(bool total) => PriceValue.Amount(Net(total), Currency);

        /// <param name="total">true: for the quantity, false: single</param>
        public object GetVAT2(bool total) => PriceValue.Create(Vat, VatOf(Net(total)), Currency);

        /// <param name="total">true: for the quantity, false: single</param>
        public object GetGrossPrice2(bool total) => PriceValue.Amount(Net(total) + VatOf(Net(total)), Currency);

        public object GetDiscount(int index) => throw NoDiscount(index);

        public string GetDiscountLabel(int index) => throw NoDiscount(index);

        public bool IsDiscountIncremental(int index) => throw NoDiscount(index);

        public object GetVendorDiscount(int index) => throw NoDiscount(index);

        public string GetVendorDiscountLabel(int index) => throw NoDiscount(index);

        public bool IsVendorDiscountIncremental(int index) => throw NoDiscount(index);

        private decimal Net(bool total) => total ? TotalNetPrice : SingleNetPrice;

        private decimal VatOf(decimal net) => Math.Round(net * Vat / 100m, 2);

        private static decimal ToDecimal(object price) => Convert.ToDecimal(price, CultureInfo.InvariantCulture);

        private static Exception NoDiscount(int index) => new ArgumentOutOfRangeException(nameof(index), index, "The article has no discounts.");
    }

    /// <summary>
    /// The basket (header) calculation: discounts kept per DiscountType in index lists; totals are
    /// quantity times single price over the articles that are not alternative positions.
    /// </summary>
    internal class HostBasketCalculation : Calculation
    {
        private readonly HostBasket basket;
        private readonly Dictionary<DiscountType, List<HeaderDiscount>> discounts = new Dictionary<DiscountType, List<HeaderDiscount>>();

        public HostBasketCalculation(HostBasket basket)
        {
            this.basket = basket;
        }

        public int GetNumDiscounts(DiscountType type) => Discounts(type).Count;

        public void InsertDiscount(DiscountType type, int index) => Discounts(type).Insert(index, new HeaderDiscount());

        public void SetDiscountLabel(DiscountType type, int index, string label) => Discounts(type)[index].Label = label;

        public void SetRelativeDiscount(DiscountType type, int index, decimal percentage) => Discounts(type)[index].Percentage = percentage;

        public void SetSingleDiscount(DiscountType type, int index, decimal amount) => Discounts(type)[index].Amount = amount;

        public object GetDiscount(DiscountType type, int index)
        {
            HeaderDiscount discount = Discounts(type)[index];
            return PriceValue.Create(discount.Percentage, discount.Amount, basket.Currency);
        }

        /// <summary>0 (position gross total): the code sets no other base.</summary>
        public int GetDiscountBase(DiscountType type, int index) => 0;

        public string GetDiscountLabel(DiscountType type, int index) => Discounts(type)[index].Label;

        public object GetPurchasePrice() => PriceValue.Amount(Total(c => c.SinglePurchasePrice), basket.Currency);

        public object GetNetPrice() => PriceValue.Amount(Total(c => c.SingleNetPrice), basket.Currency);

        public object GetSalesPrice() => PriceValue.Amount(Total(c => c.SingleSalesPrice), basket.Currency);

        private decimal Total(Func<HostArticleCalculation, decimal> singlePrice)
            => basket.Articles.Where(a => !a.AlternativePosition).Sum(a => singlePrice(a.Calculation) * (decimal)a.Quantity);

        private List<HeaderDiscount> Discounts(DiscountType type)
        {
            if (!discounts.TryGetValue(type, out var list))
                discounts[type] = list = new List<HeaderDiscount>();
            return list;
        }

        private class HeaderDiscount
        {
            public string Label = "";
            public decimal? Percentage;
            public decimal? Amount;
        }
    }
}
