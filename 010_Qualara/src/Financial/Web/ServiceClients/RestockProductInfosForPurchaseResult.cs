/*
 * A page of restock rows implementing IPageResult; Entries starts as an empty list, and the
 * overall count is nullable, so it may be left unset.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class RestockProductInfosForPurchaseResult : IPageResult<RestockProductInfoForPurchase>
{
    public IList<RestockProductInfoForPurchase> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public RestockProductInfosForPurchaseResult()
    {
        Entries = new List<RestockProductInfoForPurchase>();
    }
}
