/*
 * Four counts: a total, and counts of invoices with EAN, with email, and with neither.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BulkInvoiceBookingEstimate
{
    public int Total { get; set; }
    public int WithEanCount { get; set; }
    public int WithEmailCount { get; set; }
    public int WithoutEanAndEmailCount { get; set; }
}
