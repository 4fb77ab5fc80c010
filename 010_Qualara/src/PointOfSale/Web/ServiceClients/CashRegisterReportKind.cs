/*
 * Cash register report kind: X report or Z report.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CashRegisterReportKind
{
    XReport = 1,
    ZReport = 2,
}
