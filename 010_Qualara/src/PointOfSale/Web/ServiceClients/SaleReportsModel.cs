/*
 * Lists the available reports with an optional auto-selected report id. Reports starts empty.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleReportsModel {
    public int? AutoSelectedReportId { get; set; }
    public IList<SaleReportModel> Reports { get; set; }

    public SaleReportsModel() {
        this.Reports = [];
    }
}
