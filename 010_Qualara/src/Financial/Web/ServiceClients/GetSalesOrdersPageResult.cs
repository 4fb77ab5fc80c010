/*
 * Page result for sales orders, same shape as the quotes page result: an initially empty Entries
 * list and a nullable OverallEntryCount.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrdersPageResult : IPageResult<SalesOrder>
{
    public IList<SalesOrder> Entries { get; set; } = new List<SalesOrder>();

    public int? OverallEntryCount { get; set; }
}
