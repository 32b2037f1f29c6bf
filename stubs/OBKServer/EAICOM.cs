// Stand-in for the host program's COM API (namespaces OBKServer and EAICOM), not the real host.
// Namespace EAICOM: projects, baskets, items, calculations, texts and the catalog, with exactly
// the members the BELRAVEL code uses (HOST-API.md §1.2-1.4, §2.4-2.9).
// Results that the callers always cast are declared object, as in the COM interop assembly;
// price and discount values are nested object[] (HOST-API.md §4.3).
using System;

namespace EAICOM
{
    public interface _ProjectManager
    {
        _Project CurrentProject { get; }
        void NewProject();
    }

    public interface _Project
    {
        ProjectSettings ProjectSettings { get; }
        /// <summary>The project basket: Basket, _Basket, Basket3, Basket4 and BasketConfig.</summary>
        object Basket { get; }
        DateTime CreateDate { get; }
        DateTime LastModDate { get; }
    }

    public interface ProjectSettings
    {
        string ExternalReferenceText { get; set; }
        string ProjectNumber { get; set; }
        string ProjectName { get; set; }
        string ProjectDescription { get; }
        string PersonInCharge { get; set; }
    }

    public interface Basket
    {
        TextManager CreateBasketTextManager();
        TextManager CreateArticleTextManager();
        /// <summary>Calculation</summary>
        object GetCalculation(bool update);
    }

    public interface _Basket
    {
        _FolderItem TopFolder { get; }
    }

    public interface Basket3
    {
        _CurrencyConverter CurrencyConverter { get; }
    }

    public interface Basket4
    {
        string TopFolderId { get; }
        TextManager CreateBasketTextManager();
        ArticleInfo CreateArticleInfo(object package, PDBNode node);
        /// <returns>the id of the new item</returns>
        string InsertArticle(string parentId, string position, ArticleInfo info, string variantCode);
        /// <returns>the id of the new item</returns>
        string InsertUserArticle(string parentId, string position, string text);
        /// <summary>ArticleItem4 for articles, also UserArticleItem2 for user articles</summary>
        object GetItem(string id);
        void AddToExcludedOfferList(string[] ids, BskOpMode mode, string text);
    }

    public interface BasketConfig
    {
        string Currency { get; set; }
        /// <summary>get: object[] { decimal }; set: a decimal</summary>
        object VAT { get; set; }
    }

    public interface _CurrencyConverter
    {
        /// <summary>string[]</summary>
        object AvailableCurrencies { get; }
    }

    public interface _FolderItem
    {
        /// <summary>the basket items of the folder</summary>
        object[] Children { get; }
    }

    public interface BasketView
    {
        BasketViewItem TopFolder { get; }
        Basket Basket { get; }
    }

    public interface BasketViewItem
    {
        /// <summary>the view items of the children, never null</summary>
        object[] Children { get; }
        ItemType Type { get; }
        string ItemId { get; }
        string PositionNumber { get; }
        BasketItem BasketItem { get; }
    }

    public interface BasketViewItem3
    {
    }

    public interface ArticleViewItem4
    {
        double Quantity { get; }
        string BaseArticleNumber { get; }
        string ManufacturerId { get; }
        string SeriesId { get; }
        string VariantCode { get; }
        bool AlternativePosition { get; }
        /// <summary>ArticleCalculation4</summary>
        object GetCalculation(bool update);
    }

    public interface BasketItem
    {
    }

    public interface ArticleItem
    {
        string BaseArticleNumber { get; }
        string ShortDescription { get; }
        string ManufacturerId { get; }
        string ManufacturerName { get; }
        string SeriesId { get; }
        string SeriesName { get; }
        double Quantity { get; }
        string VariantCode { get; }
        string FeatureText { get; }
        bool AlternativePosition { get; }
        /// <summary>string[]: option text, value text per part of the variant code</summary>
        object GetArticleFeatureTexts();
        /// <summary>ArticleCalculation3 and ArticleCalculation4</summary>
        object GetCalculation(bool update);
    }

    public interface ArticleItem4
    {
        /// <summary>ArticleCalculation4</summary>
        object GetCalculation(bool update);
    }

    public interface UserArticleItem2
    {
        string BaseArticleNumber { set; }
        string ManufacturerId { set; }
        string SeriesId { set; }
        string ShortDescription { set; }
        string LongDescription { set; }
    }

    public interface ArticleCalculation3
    {
        int NumSalesPriceComponents { get; }
        SalesPrice GetSalesPriceComponent(int index);
        string GetSalesPriceComponentName(int index);
    }

    public interface ArticleCalculation4
    {
        double Quantity { set; }
        void SetSingleGrossPurchasePrice(object price);
        void SetSinglePurchasePrice(object price);
        void SetSingleSalesPrice(object price);
        void SetSingleNetPrice(object price);
        object GetGrossPurchasePrice();
        object GetPurchasePrice();
        object GetSalesPrice();
        object GetNetPrice();
        object GetPositionNetPrice();
        object GetNetPrice2(bool position);
        object GetVAT2(bool position);
        object GetGrossPrice2(bool position);
        int NumDiscounts { get; }
        object GetDiscount(int index);
        string GetDiscountLabel(int index);
        bool IsDiscountIncremental(int index);
        int NumVendorDiscounts { get; }
        object GetVendorDiscount(int index);
        string GetVendorDiscountLabel(int index);
        bool IsVendorDiscountIncremental(int index);
    }

    public interface SalesPrice
    {
    }

    /// <summary>The basket (header) calculation.</summary>
    public interface Calculation
    {
        int GetNumDiscounts(DiscountType type);
        void InsertDiscount(DiscountType type, int index);
        void SetDiscountLabel(DiscountType type, int index, string label);
        void SetRelativeDiscount(DiscountType type, int index, decimal percentage);
        void SetSingleDiscount(DiscountType type, int index, decimal amount);
        object GetDiscount(DiscountType type, int index);
        /// <returns>0 = position gross total, 4 = document gross price, 16 = incremental</returns>
        int GetDiscountBase(DiscountType type, int index);
        string GetDiscountLabel(DiscountType type, int index);
        object GetPurchasePrice();
        object GetNetPrice();
        object GetSalesPrice();
    }

    /// <summary>Texts of an item (the basket, a basket item or a view item) per text type id and language.</summary>
    public interface TextManager
    {
        string GetText(object item, string textId, string language);
        void SetText(object item, string textId, string language, string text);
    }

    public interface TextManager2
    {
        /// <summary>object[] of rows object[] { row number, text type id }</summary>
        object GetTableRows(object item);
        /// <summary>string[]</summary>
        object GetTextLanguages(object item, string textId);
        string GetText(object item, string textId, string language);
        void SetText(object item, string textId, string language, string text);
    }

    public interface CatalogManager
    {
        /// <summary>PDBNode; throws for an article that is not in the catalog</summary>
        object LookupArticle(string manufacturerId, string seriesId, string articleNumber, string variantCode, out Catalog catalog);
    }

    public interface Catalog
    {
        object Package { get; }
    }

    public interface PDBNode
    {
    }

    public interface ArticleInfo
    {
    }

    /// <summary>
    /// The item kinds in the four vocabularies the code uses (BS2: EAI_BASKETITEM_*, BS4, EXP2, EXP4).
    /// Names of the same kind share a value; the labels of every switch stay distinct.
    /// </summary>
    public enum ItemType
    {
        Folder = 1,
        EAI_BASKETITEM_FOLDER = Folder,
        EAI_BASKETITEM_GROUP = 2,
        LeadDescription = 3,
        Text = 4,
        EAI_BASKETITEM_TEXT = Text,
        EAI_BASKETITEM_PAGEBREAK = 5,

        /// <summary>catalog article</summary>
        Article = 10,
        Artikel = Article,
        EAI_BASKETITEM_BETA = Article,
        /// <summary>user (special) article</summary>
        SpecialArticle = 11,
        SonderArtikel = SpecialArticle,
        EAI_BASKETITEM_ZUKAUF = SpecialArticle,
        PublicationArticle = 12,
        KatalogArtikel = PublicationArticle,
        EAI_BASKETITEM_KLON = 13,
        AlternativePosition = 14,
        SetItem = 15
    }

    /// <summary>Kinds of basket (header) discounts; DOCCHARGE, used by the import, is the discount kind.</summary>
    public enum DiscountType
    {
        EAI_DISCOUNT_VALUE = 0,
        Discount = EAI_DISCOUNT_VALUE,
        DOCCHARGE = EAI_DISCOUNT_VALUE,
        EAI_DISCOUNT_CHARGE = 1,
        UpCharge = EAI_DISCOUNT_CHARGE
    }

    /// <summary>Operation mode of AddToExcludedOfferList; the code only passes (BskOpMode)2.</summary>
    public enum BskOpMode
    {
    }
}
