/*
 * UI widget data holding a Power BI report system name, which may be null.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PowerBiReportUiWidgetData
{
    public string? PowerBiReportSystemName { get; set; }
}
