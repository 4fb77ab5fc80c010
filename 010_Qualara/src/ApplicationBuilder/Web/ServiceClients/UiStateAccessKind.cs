namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Specifies the access scope of a saved UI state such as a list state or tab container state.
/// </summary>
public enum UiStateAccessKind
{
    /// <summary>
    /// Saved UI state is available to all application users.
    /// </summary>
    Global = 1,

    /// <summary>
    /// Saved UI state belongs only to a specific user.
    /// </summary>
    User,

    /// <summary>
    /// Saved UI state is shared with one or more user groups.
    /// </summary>
    UserGroups
}
