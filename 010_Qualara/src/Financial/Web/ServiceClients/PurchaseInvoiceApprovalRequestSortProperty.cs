/*
 * Lists the sort keys for approval requests: requested time, answered time and state.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseInvoiceApprovalRequestSortProperty
{
    RequestedAt = 1,
    AnsweredAt = 2,
    State = 3,
}
