namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Contains help tag identifiers related to Catalogs screens.
/// </summary>
public static class CatalogsHelpTags
{
    /// <summary>
    /// Help tag identifier for the Catalogs list screen.
    /// </summary>
    public const string ScreenCatalogList = nameof(ScreenCatalogList);

    /// <summary>
    /// Help tag identifier for the Catalogs edit screen.
    /// </summary>
    public const string ScreenCatalogEdit = nameof(ScreenCatalogEdit);
}
