/*
 * Holds one page of sales subscription run records for IPageResult; the constructor starts Entries
 * empty, and OverallEntryCount is nullable so a page may omit the total.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesSubscriptionHistoricRecordsPage : IPageResult<SalesSubscriptionHistoricRecord>
{
    public IList<SalesSubscriptionHistoricRecord> Entries
    {
        get;
        set;
    }
    public int? OverallEntryCount
    {
        get;
        set;
    }

    public SalesSubscriptionHistoricRecordsPage()
    {
        Entries = new List<SalesSubscriptionHistoricRecord>();
    }
}
