/*
 * Invoice states; Queued is 0 and so the default value, and the rest run up to Pending at 8.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum BillwerkInvoiceState
{
    Queued = 0,
    Created = 1,
    Settled = 2,
    Failed = 3,
    Other = 4,
    ReachedCheckingAttemptsLimit = 5,
    NoPaymentMethod = 6,
    Dunning = 7,
    Pending = 8,
}
