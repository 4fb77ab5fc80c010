/*
 * Holds string keys for invoice reports: the system names of the full and light invoice reports,
 * tag system names for dispatch, gift card, refund coupon and general report sets, and the invoice
 * id parameter name. These are const, so their values are compiled into every consumer, and a
 * change needs those assemblies rebuilt.
 */
namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Contains constants related to invoice reports, including system names and tags.
/// </summary>
public static class InvoiceReportConstants
{
    public const string DispatchReportTagSystemName = "Financial.Dispatch";
    public const string GiftCardEditReportTagSystemName = "Financial.GiftCardsReports.Edit";
    public const string GiftCardsListReportTagSystemName = "Financial.GiftCardsReports.List";
    public const string GiftCardsReportTagSystemName = "Financial.GiftCardsReports";
    /// <summary>
    /// A parameter name in lower camel case, unlike the dotted system names around it.
    /// </summary>
    public const string InvoiceIdParameter = "invoiceId";
    public const string InvoiceLightReportSystemName = "Financial.InvoiceLightReport";
    public const string InvoiceReportSystemName = "Financial.InvoiceReport";
    public const string InvoiceTagSystemName = "Financial.Invoice";
    public const string RefundCouponsListReportTagSystemName = "Financial.RefundCoupons.List";
    public const string RefundCouponsReportTagSystemName = "Financial.RefundCoupons";
    public const string ReportsTagSystemName = "Financial.Reports";
}
