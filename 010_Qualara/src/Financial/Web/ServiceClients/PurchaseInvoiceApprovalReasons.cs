/*
 * Flags for approval reasons; a value of 3 means both a quantity and a price mismatch.
 */
namespace Qualara.Financial.Web.ServiceClients;

[Flags]
public enum PurchaseInvoiceApprovalReasons
{
    None = 0,
    QuantityMismatch = 1,
    PriceMismatch = 2,
}
