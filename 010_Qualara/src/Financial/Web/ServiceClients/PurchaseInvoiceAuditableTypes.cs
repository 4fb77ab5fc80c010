/*
 * Holds the audit type name for purchase invoice items, equal to the member name.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class PurchaseInvoiceAuditableTypes
{
    public const string PurchaseInvoiceItem = "PurchaseInvoiceItem";
}
