/*
 * Lists the fields outgoing payments can be sorted by, numbered 1 to 7.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum OutgoingPaymentSortProperty
{
    CreationDate = 1,
    SupplierText = 2,
    Amount = 3,
    AccountFrom = 4,
    AccountTo = 5,
    ExportedDate = 6,
    BatchId = 7,
}
