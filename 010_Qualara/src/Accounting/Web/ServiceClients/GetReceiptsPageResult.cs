/*
 * Page of Receipt entries with a nullable overall count. The constructor starts Entries as an
 * empty list rather than null, so callers can add to it straight away.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetReceiptsPageResult : Qualara.Core.Contract.Api.Response.Result.IPageResult<Receipt>
{
    public System.Collections.Generic.IList<Receipt> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public GetReceiptsPageResult()
    {
        Entries = new System.Collections.Generic.List<Receipt>();
    }
}
