/*
 * Outcome of creating a sale from an invoice: profile, invoice or creation failures.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CreateSaleBasedOnInvoiceResultCode
{
    Success = 1,
    AgentProfileWasNotFound = 2,
    InvoiceWasNotFound = 3,
    FailedToCreateSale = 4,
}
