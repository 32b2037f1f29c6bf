/*
 * Data classes for an imported article and its parts: a SimpleArticle carries vendor identifiers,
 * a quantity and category type, its configuration choices and texts, four single-unit prices with
 * a currency, and two discount lists. The constructors of SimpleArticle, SimpleArticleDiscount and
 * SimpleArticleConfiguration fill lists and defaults so callers can add entries without null
 * checks. SimpleArticleConfigurationText and SimpleArticleText have no constructor, so their
 * strings start null.
 */
using System.Collections.Generic;

namespace Torrilix.Utilities.OEX
{
    #region Import
    public class SimpleArticle
    {
        public int ItemNo { get; set; }
        public int ParentNo { get; set; }

        // Vendor Data
        public string ManufacturerID { get; set; }
        public string ManufacturerName { get; set; }
        public string BaseArticleNumber { get; set; }
        public string SeriesID { get; set; }
        public string SeriesName { get; set; }

        // Category
        public SimpleArticleTypes Type { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Each entry is one class/option/value choice, with optional texts per language.
        /// </summary>
        public List<SimpleArticleConfiguration> Configurations { get; set; }
        public string BaseConfigurationNumber { get; set; }
        public List<SimpleArticleText> Texts { get; set; }

        // Prices
        public decimal PurchaseGrossPriceSingle { get; set; }
        public decimal PurchaseValueSingle { get; set; }
        public decimal PositionGrossPriceSingle { get; set; }
        public decimal PositionNetPriceSingle { get; set; }
        public string Currency { get; set; }

        /// <summary>
        /// Discounts and VendorDiscounts are separate lists of the same discount type; the
        /// constructor creates both empty.
        /// </summary>
        public List<SimpleArticleDiscount> Discounts { get; set; }
        public List<SimpleArticleDiscount> VendorDiscounts { get; set; }

        #region Constructors
        /// <summary>
        /// Defaults are ItemNo and ParentNo 0, Quantity 1, Type Original, every price 0.0, every
        /// string empty rather than null, and all four lists empty.
        /// </summary>
        public SimpleArticle()
        {
            this.ItemNo = 0;
            this.ParentNo = 0;
            this.Quantity = 1;
            this.Configurations = new List<SimpleArticleConfiguration>();
            this.Type = SimpleArticleTypes.Original;
            this.Texts = new List<SimpleArticleText>();
            this.Discounts = new List<SimpleArticleDiscount>();
            this.VendorDiscounts = new List<SimpleArticleDiscount>();
            this.PurchaseGrossPriceSingle = 0.0M;
            this.PurchaseValueSingle = 0.0M;
            this.PositionGrossPriceSingle = 0.0M;
            this.PositionNetPriceSingle = 0.0M;

            // Vendor Data
            this.ManufacturerID = "";
            this.ManufacturerName = "";
            this.BaseConfigurationNumber = "";
            this.BaseArticleNumber = "";
            this.SeriesID = "";
            this.SeriesName = "";

            this.Currency = "";
        }
        #endregion

    }

    public class SimpleArticleDiscount
    {
        public decimal Value { get; set; }
        public decimal Percentage { get; set; }
        public string Text { get; set; }
        public SimpleDiscountBase Base { get; set; }

        #region Constructors
        /// <summary>
        /// Base starts as Incremental, and Value and Percentage start at zero; Text is not set here
        /// and stays null.
        /// </summary>
        public SimpleArticleDiscount()
        {
            this.Base = SimpleDiscountBase.Incremental;
            this.Value = 0.0M;
            this.Percentage = 0.0M;
        }
        #endregion
    }

    public class SimpleArticleConfiguration
    {
        public string ClassID { get; set; }
        public string OptionID { get; set; }
        public string ValueID { get; set; }
        public List<SimpleArticleConfigurationText> LanguageTexts { get; set; }

        #region Constructors
        /// <summary>
        /// Only LanguageTexts is initialized; ClassID, OptionID and ValueID stay null until
        /// assigned.
        /// </summary>
        public SimpleArticleConfiguration()
        {
            this.LanguageTexts = new List<SimpleArticleConfigurationText>();
        }
        #endregion
    }

    public class SimpleArticleConfigurationText
    {
        public string LanguageIso { get; set; }
        public string OptionText { get; set; }
        public string ValueText { get; set; }
    }

    /// <summary>
    /// Type here is a plain string, unlike SimpleArticle.Type, which is an enum.
    /// </summary>
    public class SimpleArticleText
    {
        public string LanguageIso { get; set; }
        public string Type { get; set; }
        public string Text { get; set; }
    }

    #endregion Import
}
