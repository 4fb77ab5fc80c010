namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Specifies how catalog values should be sorted.
/// </summary>
public enum CatalogValuesSortKind
{
    /// <summary>
    /// Catalog values are sorted alphabetically.
    /// </summary>
    Alphabetical = 1,

    /// <summary>
    /// Catalog values are sorted by their defined value order.
    /// </summary>
    ValueOrder
}
