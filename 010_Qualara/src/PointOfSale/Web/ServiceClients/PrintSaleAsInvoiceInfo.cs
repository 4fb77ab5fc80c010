/*
 * Nullable customer culture name and report id for printing a sale as an invoice.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintSaleAsInvoiceInfo
{
    public string? CustomerCultureName { get; set; }

    public int? ReportId { get; set; }
}
