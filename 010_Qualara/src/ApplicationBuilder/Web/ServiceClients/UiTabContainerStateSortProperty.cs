namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Specifies the sort property for tab container state lists.
/// </summary>
public enum UiTabContainerStateSortProperty
{
    /// <summary>
    /// Tab container state display name.
    /// </summary>
    DisplayName = 1,

    /// <summary>
    /// Tab container state creation date.
    /// </summary>
    CreatedAt,

    /// <summary>
    /// Tab container state modification date.
    /// </summary>
    UpdatedAt
}
