// Stand-in for the host program's COM API (namespaces OBKServer and EAICOM), not the real host.
// The project basket with its items, its view tree and its texts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EAICOM;

namespace OBKServer.Host
{
    /// <summary>The project's basket: Basket, _Basket, Basket3, Basket4 and BasketConfig in one object.</summary>
    internal class HostBasket : Basket, _Basket, Basket3, Basket4, BasketConfig
    {
        private readonly Dictionary<string, HostItem> items = new Dictionary<string, HostItem>();
        private readonly HashSet<string> excludedOfferList = new HashSet<string>();
        private readonly HostFolder topFolder;
        private readonly HostBasketCalculation calculation;
        private int lastId;

        public HostBasket(HostLocale locale)
        {
            Currency = locale.Currency;
            Vat = ((decimal[])locale.VATs).FirstOrDefault();
            CurrencyConverter = new HostCurrencyConverter(locale, this);
            topFolder = new HostFolder(NextId());
            items.Add(topFolder.ItemId, topFolder);
            calculation = new HostBasketCalculation(this);
            View = new HostBasketView(this);
        }

        public string Currency { get; set; }

        public object VAT
        {
            get => new object[] { Vat };
            set => Vat = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        public _CurrencyConverter CurrencyConverter { get; }

        public _FolderItem TopFolder => topFolder;

        public string TopFolderId => topFolder.ItemId;

        internal decimal Vat { get; private set; }

        internal HostFolder Top => topFolder;

        internal HostBasketView View { get; }

        /// <summary>The header texts.</summary>
        internal TextTable Texts { get; } = new TextTable();

        internal IEnumerable<HostArticle> Articles => items.Values.OfType<HostArticle>();

        public TextManager CreateBasketTextManager() => new HostTextManager();

        public TextManager CreateArticleTextManager() => new HostTextManager();

        public object GetCalculation(bool update) => calculation;

        /// <summary>The node carries the catalog article; the package is not needed to insert it.</summary>
        public ArticleInfo CreateArticleInfo(object package, PDBNode node) => new HostArticleInfo((HostCatalogArticle)node);

        /// <param name="position">not used by the stand-in (the code passes "")</param>
        public string InsertArticle(string parentId, string position, ArticleInfo info, string variantCode)
            => Insert(parentId, new HostArticle(NextId(), this, ((HostArticleInfo)info).Article, variantCode));

        /// <param name="position">not used by the stand-in (the code passes "")</param>
        /// <param name="text">not used by the stand-in (the code passes "")</param>
        public string InsertUserArticle(string parentId, string position, string text)
            => Insert(parentId, new HostUserArticle(NextId(), this));

        public object GetItem(string id) => items[id];

        /// <summary>Marks the items as alternative positions; mode and text are not used by the stand-in.</summary>
        public void AddToExcludedOfferList(string[] ids, BskOpMode mode, string text) => excludedOfferList.UnionWith(ids);

        internal bool IsExcluded(string id) => excludedOfferList.Contains(id);

        private string Insert(string parentId, HostItem item)
        {
            ((HostFolder)items[parentId]).Add(item);
            items.Add(item.ItemId, item);
            return item.ItemId;
        }

        private string NextId() => (++lastId).ToString(CultureInfo.InvariantCulture);
    }

    internal class HostArticleInfo : ArticleInfo
    {
        public HostArticleInfo(HostCatalogArticle article)
        {
            Article = article;
        }

        internal HostCatalogArticle Article { get; }
    }

    internal class HostBasketView : BasketView
    {
        private readonly HostBasket basket;

        public HostBasketView(HostBasket basket)
        {
            this.basket = basket;
        }

        public BasketViewItem TopFolder => new HostViewItem(basket.Top);

        public Basket Basket => basket;
    }

    /// <summary>An item of the basket (BasketItem); its texts belong to it.</summary>
    internal abstract class HostItem : BasketItem
    {
        protected HostItem(string itemId, ItemType type)
        {
            ItemId = itemId;
            Type = type;
        }

        public string ItemId { get; }

        public ItemType Type { get; }

        internal HostFolder Parent { get; set; }

        internal TextTable Texts { get; } = new TextTable();

        /// <summary>"1", "2", ... at the top level, "2.1" inside the second item.</summary>
        internal string PositionNumber
        {
            get
            {
                if (Parent == null)
                    return "";
                string number = (Parent.Items.IndexOf(this) + 1).ToString(CultureInfo.InvariantCulture);
                string parentNumber = Parent.PositionNumber;
                return parentNumber.Length == 0 ? number : parentNumber + "." + number;
            }
        }
    }

    internal class HostFolder : HostItem, _FolderItem
    {
        public HostFolder(string itemId) : base(itemId, ItemType.Folder)
        {
        }

        public object[] Children => Items.ToArray<object>();

        internal List<HostItem> Items { get; } = new List<HostItem>();

        internal void Add(HostItem item)
        {
            item.Parent = this;
            Items.Add(item);
        }
    }

    /// <summary>An article inserted from the catalog.</summary>
    internal class HostArticle : HostItem, ArticleItem, ArticleItem4
    {
        private readonly HostBasket basket;

        public HostArticle(string itemId, HostBasket basket, HostCatalogArticle article, string variantCode)
            : base(itemId, ItemType.Article)
        {
            this.basket = basket;
            BaseArticleNumber = article.ArticleNumber;
            ShortDescription = article.ShortText;
            ManufacturerId = article.ManufacturerId;
            ManufacturerName = article.ManufacturerName;
            SeriesId = article.SeriesId;
            SeriesName = article.SeriesName;
            VariantCode = variantCode ?? "";
            Calculation = new HostArticleCalculation(this, article.SalesPriceComponents);
        }

        protected HostArticle(string itemId, HostBasket basket)
            : base(itemId, ItemType.SpecialArticle)
        {
            this.basket = basket;
            Calculation = new HostArticleCalculation(this, new HostSalesPrice[0]);
        }

        public string BaseArticleNumber { get; set; } = "";

        public string ShortDescription { get; set; } = "";

        public string LongDescription { get; set; } = "";

        public string ManufacturerId { get; set; } = "";

        public string ManufacturerName { get; } = "";

        public string SeriesId { get; set; } = "";

        public string SeriesName { get; } = "";

        public double Quantity { get; set; } = 1;

        public string VariantCode { get; } = "";

        /// <summary>The long description (set on user articles).</summary>
        public string FeatureText => LongDescription;

        public bool AlternativePosition => basket.IsExcluded(ItemId);

        internal HostBasket Basket => basket;

        internal HostArticleCalculation Calculation { get; }

        /// <summary>Option and value of every part "CLASS.OPTION=VALUE" of the variant code, the codes themselves.</summary>
        public object GetArticleFeatureTexts()
        {
            var texts = new List<string>();
            if (VariantCode.Length > 0)
            {
                foreach (string part in VariantCode.Split(';'))
                {
                    string[] codes = part.Split('.', '=');
                    texts.Add(codes.Length > 1 ? codes[codes.Length - 2] : part);
                    texts.Add(codes.Length > 1 ? codes[codes.Length - 1] : "");
                }
            }
            return texts.ToArray();
        }

        public object GetCalculation(bool update) => Calculation;
    }

    /// <summary>An article the user describes himself.</summary>
    internal class HostUserArticle : HostArticle, UserArticleItem2
    {
        public HostUserArticle(string itemId, HostBasket basket) : base(itemId, basket)
        {
        }
    }

    /// <summary>A row of the basket view; its texts are those of its basket item.</summary>
    internal class HostViewItem : BasketViewItem, BasketViewItem3
    {
        public HostViewItem(HostItem item)
        {
            Item = item;
        }

        public object[] Children
            => Item is HostFolder folder ? folder.Items.Select(Create).ToArray<object>() : new object[0];

        public ItemType Type => Item.Type;

        public string ItemId => Item.ItemId;

        public string PositionNumber => Item.PositionNumber;

        public BasketItem BasketItem => Item;

        internal HostItem Item { get; }

        private static HostViewItem Create(HostItem item)
            => item is HostArticle article ? new HostArticleViewItem(article) : new HostViewItem(item);
    }

    internal class HostArticleViewItem : HostViewItem, ArticleViewItem4
    {
        private readonly HostArticle article;

        public HostArticleViewItem(HostArticle article) : base(article)
        {
            this.article = article;
        }

        public double Quantity => article.Quantity;

        public string BaseArticleNumber => article.BaseArticleNumber;

        public string ManufacturerId => article.ManufacturerId;

        public string SeriesId => article.SeriesId;

        public string VariantCode => article.VariantCode;

        public bool AlternativePosition => article.AlternativePosition;

        public object GetCalculation(bool update) => article.Calculation;
    }

    /// <summary>
    /// Texts of the item passed in, whichever object stands for it (the basket, a basket item
    /// or a view item). Basket and article text managers are the same.
    /// </summary>
    internal class HostTextManager : TextManager, TextManager2
    {
        public string GetText(object item, string textId, string language) => TextsOf(item).Get(textId, language);

        /// <param name="text">"" or null deletes the text</param>
        public void SetText(object item, string textId, string language, string text) => TextsOf(item).Set(textId, language, text);

        public object GetTableRows(object item) => TextsOf(item).Rows();

        public object GetTextLanguages(object item, string textId) => TextsOf(item).Languages(textId);

        private static TextTable TextsOf(object item)
        {
            switch (item)
            {
                case HostBasket basket:
                    return basket.Texts;
                case HostItem basketItem:
                    return basketItem.Texts;
                case HostViewItem viewItem:
                    return viewItem.Item.Texts;
                default:
                    throw new ArgumentException("not the basket or one of its items", nameof(item));
            }
        }
    }

    /// <summary>Texts per text type id and language (languages compared without case).</summary>
    internal class TextTable
    {
        private readonly SortedDictionary<string, Dictionary<string, string>> texts
            = new SortedDictionary<string, Dictionary<string, string>>(StringComparer.Ordinal);

        public string Get(string textId, string language)
            => texts.TryGetValue(textId, out var byLanguage) && byLanguage.TryGetValue(language, out var text) ? text : "";

        public void Set(string textId, string language, string text)
        {
            if (!texts.TryGetValue(textId, out var byLanguage))
                texts[textId] = byLanguage = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(text))
                byLanguage.Remove(language);
            else
                byLanguage[language] = text;
            if (byLanguage.Count == 0)
                texts.Remove(textId);
        }

        /// <summary>object[] of rows object[] { row number, text type id }.</summary>
        public object[] Rows() => texts.Keys.Select((textId, i) => (object)new object[] { i + 1, textId }).ToArray();

        public string[] Languages(string textId)
            => texts.TryGetValue(textId, out var byLanguage) ? byLanguage.Keys.ToArray() : new string[0];
    }
}
