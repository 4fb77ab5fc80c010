/*
 * Holds plural and singular purchase invoice tag system names, which differ only by the trailing
 * s.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class PurchaseInvoiceReportConstants
{
    public const string PurchaseInvoicesTagSystemName = "Financial.PurchaseInvoices";
    public const string PurchaseInvoiceTagSystemName = "Financial.PurchaseInvoice";
}
