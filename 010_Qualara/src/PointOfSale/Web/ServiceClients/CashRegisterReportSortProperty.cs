/*
 * The only sort field for cash register reports: ReportDate.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CashRegisterReportSortProperty
{
    ReportDate = 1,
}
