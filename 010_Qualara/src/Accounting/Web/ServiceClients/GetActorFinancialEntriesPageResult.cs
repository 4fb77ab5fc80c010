/*
 * Page of financial entries exposed through IPageResult, with a nullable overall count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetActorFinancialEntriesPageResult : IPageResult<FinancialEntry>
{
    public IList<FinancialEntry> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    /// <summary>
    /// Entries starts as an empty list, so a page with no rows is empty rather than null.
    /// </summary>
    public GetActorFinancialEntriesPageResult()
    {
        Entries = new List<FinancialEntry>();
    }
}
