/*
 * Describes one selectable report by id, display name and system name, plus a selection priority
 * flag.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleReportModel {
    public string DisplayName { get; set; }
    public bool HasSelectionPriority { get; set; }
    public int Id { get; set; }
    public string SystemName { get; set; }

    public SaleReportModel() { }
}
