/*
 * Gives the approval state of a purchase invoice, from NotRequired = 1 to Rejected = 5.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseInvoiceApprovalState
{
    NotRequired = 1,
    Required = 2,
    Pending = 3,
    Approved = 4,
    Rejected = 5,
}
