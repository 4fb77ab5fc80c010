namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Specifies how one or more UI list states should be sorted when retrieved from the database.
/// </summary>
public enum UiListStateSortProperty
{
    /// <summary>
    /// UI list state creation date.
    /// </summary>
    CreatedAt = 1,

    /// <summary>
    /// UI list state display name.
    /// </summary>
    DisplayName
}
