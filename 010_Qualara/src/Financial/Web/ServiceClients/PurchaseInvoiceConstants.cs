/*
 * Holds source-type strings for purchase invoices and their items; each value equals its entity
 * name.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class PurchaseInvoiceConstants
{
    public const string PurchaseInvoiceItemSourceType = "PurchaseInvoiceItem";
    public const string PurchaseInvoiceSourceType = "PurchaseInvoice";
}
