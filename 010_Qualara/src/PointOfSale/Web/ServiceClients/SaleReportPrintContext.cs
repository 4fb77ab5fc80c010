/*
 * Carries the sale id and identifier, agent profile id and organizational unit id for printing a
 * sale report.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleReportPrintContext {
    public int AgentProfileId { get; set; }
    public string Identifier { get; set; }
    public int OrganizationalUnitId { get; set; }
    public int SaleId { get; set; }

    public SaleReportPrintContext() { }
}
