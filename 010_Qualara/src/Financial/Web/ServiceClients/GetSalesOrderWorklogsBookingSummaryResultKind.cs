/*
 * Two result kinds for the worklogs booking summary, numbered from 1.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum GetSalesOrderWorklogsBookingSummaryResultKind
{
    Success = 1,
    ProductIsNotConfigured = 2
}
