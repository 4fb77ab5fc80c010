/*
 * One page of quotes: Entries starts as an empty list, and OverallEntryCount stays null unless
 * filled.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderQuotesPageResult : IPageResult<SalesOrderQuote>
{
    public IList<SalesOrderQuote> Entries { get; set; } = new List<SalesOrderQuote>();

    public int? OverallEntryCount { get; set; }
}
