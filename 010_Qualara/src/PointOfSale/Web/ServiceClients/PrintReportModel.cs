/*
 * Describes one report print job: the report id, its parameter values, the target physical
 * printer, a copy count and an Optional culture name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Reports.Web.ServiceClients;
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintReportModel
{
    public Optional<string> CultureName { get; set; }

    public IList<ReportParameterValue> Parameters { get; set; }

    public required string PhysicalPrinterName { get; set; }

    public int Quantity { get; set; }

    public int ReportId { get; set; }

    public PrintReportModel()
    {
        // Parameters starts as an empty list, not null.
        Parameters = new List<ReportParameterValue>();
    }
}
