/*
 * Report system names for the financial dashboard. Every value starts with Financial.Dashboard.
 * and ends with .Report; for example, the revenue timeline report is
 * Financial.Dashboard.Revenue_Timeline.Report. The values are const, so they are compiled into
 * callers.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class DashboardReportConstants
    {
        public const string DashboardCreditorDebtorTimeLineReportSystemName =
            "Financial.Dashboard.Dashboard.CreditorDebtorTimeLine.Report";

        public const string DashboardRevenueReportSystemName = "Financial.Dashboard.Revenue.Report";

        public const string DashboardRevenueSimpelReportSystemName = "Financial.Dashboard.Revenue_Simpel.Report";

        public const string DashboardRevenueTimelineReportSystemName = "Financial.Dashboard.Revenue_Timeline.Report";
        public const string DashboardStockTimelineReportSystemName = "Financial.Dashboard.Stock_Timeline.Report";
    }
}
