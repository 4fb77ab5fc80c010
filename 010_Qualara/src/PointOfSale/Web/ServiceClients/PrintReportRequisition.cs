/*
 * One queued report print request for a physical printer, tied to a required report queue item id,
 * with parameter values and nullable culture, fit, orientation and native PDF printer settings.
 */
using Qualara.Reports.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintReportRequisition
{
    public string? CultureName { get; set; }

    public bool? IsAutoFit { get; set; }

    public bool? IsAutoOrientation { get; set; }

    public IList<ReportParameterValue> Parameters { get; set; }

    public required string PhysicalPrinterName { get; set; }

    public int Quantity { get; set; }

    public int ReportId { get; set; }

    public required int ReportQueuedItemId { get; set; }
    public bool? UseNativePdfPrinter { get; set; }

    public PrintReportRequisition()
    {
        // Parameters starts as an empty list, not null.
        Parameters = new List<ReportParameterValue>();
    }
}
