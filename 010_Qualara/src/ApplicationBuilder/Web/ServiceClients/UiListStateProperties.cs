namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Specifies which properties of a UI list state should be included when retrieving one or more saved list states from the database.
/// Multiple properties can be combined using <see cref="System.FlagsAttribute"/> to customize the result set.
/// </summary>
[System.Flags]
public enum UiListStateProperties : int
{
    /// <summary>
    /// Basic list state properties.
    /// </summary>
    Basic = 1,

    /// <summary>
    /// Column state items.
    /// </summary>
    ColumnStates = 2,

    /// <summary>
    /// Is default records.
    /// </summary>
    IsDefaultRecords = 4,

    /// <summary>
    /// User group associations if applicable.
    /// </summary>
    UserGroups = 8
}
