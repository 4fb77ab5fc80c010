/*
 * Page of FinancialEntry items with a nullable OverallEntryCount. The constructor sets Entries to
 * an empty list, so a fresh result never starts with null entries.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetUnsettledFinancialEntryPageResult : Qualara.Core.Contract.Api.Response.Result.IPageResult<FinancialEntry>
{
    public System.Collections.Generic.IList<FinancialEntry> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public GetUnsettledFinancialEntryPageResult()
    {
        Entries = new System.Collections.Generic.List<FinancialEntry>();
    }
}
