/*
 * Flags selecting which calculated sales order values are included.
 */
namespace Qualara.Financial.Web.ServiceClients;

[Flags]
public enum SalesOrderCalculatedProperties
{
    None = 0,

    /// <summary>
    /// Including:
    /// * Main task state
    /// * TasksRelatedStateAggregatedKind
    /// * SalesOrder.TaskState
    /// </summary>
    TasksRelatedStateKind = 1,

    RelatedInvoices = 2,
    AwaitsDelivery = 4,
    PendingTimeTracking = 8,
    /// <summary>
    /// Equals 15, every flag above combined; None (0) adds nothing.
    /// </summary>
    Default = TasksRelatedStateKind | RelatedInvoices | AwaitsDelivery | PendingTimeTracking,
}
