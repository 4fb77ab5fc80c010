namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes the result of an operation which determines whether a subsequent invoice action is available for a sales order.
/// </summary>
public enum InvoiceActionsStateResultCode
{
    /// <summary>
    /// Only Success allows the follow-up action; the other codes say why it is blocked.
    /// MultipleInvoicesFound means the order has more than one invoice, so no single one can be
    /// chosen.
    /// </summary>
    Success = 1,
    SalesOrderNotFound = 2,
    SalesOrderIsNotCompleted = 3,
    NoInvoicesFound = 4,
    MultipleInvoicesFound = 5
}
