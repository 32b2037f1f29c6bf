namespace Torrilix.Utilities.OEX
{
    // Auflistung der verwendeten Artikeltypen
    public enum SimpleArticleTypes
    {
        /// <summary>
        /// Values follow declaration order, so reordering renumbers them.
        /// </summary>
        Original,
        Customized,
        Special,
    }

    // Auflistung der verfügbaren Rabatt-Arten
    public enum SimpleDiscountBase
    {
        Incremental,
        PositionGrossPrice,
    }

    /// <summary>
    /// None is 0, the default value of an unset field.
    /// </summary>
    public enum OexSpecifications
    {
        None,
        QUOTES,
        REQOTE,
        ORDERS,
    }
}
