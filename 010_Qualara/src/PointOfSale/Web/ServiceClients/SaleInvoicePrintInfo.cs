/*
 * Pairs an invoice id with the customer's culture name and an optional report id for printing.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleInvoicePrintInfo {
    public string CustomerCultureName { get; set; }
    public int InvoiceId { get; set; }
    public int? ReportId { get; set; }

    public SaleInvoicePrintInfo() { }
}
