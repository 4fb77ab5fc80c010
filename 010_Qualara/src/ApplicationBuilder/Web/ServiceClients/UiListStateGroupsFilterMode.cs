namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Specifies how user groups should be selected when saving a UI list state.
/// </summary>
public enum UiListStateGroupsFilterMode
{
    /// <summary>
    /// User groups will be selected using the standard multiselect picker.
    /// </summary>
    Select = 1,

    /// <summary>
    /// User group will be selected using a picker interface suitable for edit screens,
    /// typically allowing selection from a predefined list without multiselect support.
    /// </summary>
    Edit
}
