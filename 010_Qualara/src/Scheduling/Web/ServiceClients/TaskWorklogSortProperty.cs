namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Provides fields for sorting the result of querying the <see cref="TaskWorklog" /> page.
/// </summary>
public enum TaskWorklogSortProperty
{
    /// <summary>
    /// Defines to sort a page by worklog date.
    /// </summary>
    WorklogDate = 1,

    /// <summary>
    /// Defines to sort a page by created timestamp.
    /// </summary>
    CreatedAt = 2
}
