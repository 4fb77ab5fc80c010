namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Describes a <see cref="Task" /> sort property.
/// </summary>
public enum TaskSortProperty
{
    /// <summary>
    /// Defines to sort a page by start date.
    /// </summary>
    StartDate = 1,

    /// <summary>
    /// Defines to sort a page by end date.
    /// </summary>
    EndDate = 2,

    /// <summary>
    /// Defines to sort a page by title.
    /// </summary>
    Title = 3,

    /// <summary>
    /// Defines to sort a page by sales order identifier.
    /// </summary>
    SalesOrderIdentifier = 4,

    /// <summary>
    /// Defines to sort a page by sales order customer name and surname.
    /// </summary>
    SalesOrderCustomerFullName = 5,

    /// <summary>
    /// Defines to sort a page by sales order subject.
    /// </summary>
    SalesOrderSubject = 6,

    /// <summary>
    /// Defines to sort a page by started at time.
    /// </summary>
    InProgressAt = 7,

    /// <summary>
    /// Defines to sort a page by finished at time.
    /// </summary>
    CompletedAt = 8,

    /// <summary>
    /// Defines to sort a page by task created timestamp.
    /// </summary>
    CreatedAt = 9
}
