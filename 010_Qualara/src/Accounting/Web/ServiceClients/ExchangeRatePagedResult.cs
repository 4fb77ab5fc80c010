/*
 * One page of exchange rates implementing IPageResult; Entries starts empty and OverallEntryCount
 * is nullable.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class ExchangeRatePagedResult : IPageResult<ExchangeRate>
{
    public ExchangeRatePagedResult()
    {
        Entries = new List<ExchangeRate>();
    }
    public IList<ExchangeRate> Entries { get; set; }
    public int? OverallEntryCount { get; set; }
}
