/*
 * One page of MobilePay stores; the constructor starts Entries empty, and OverallEntryCount is
 * nullable, so a page may come without a total.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class MobilePayStorePageResult : IPageResult<MobilePayStore>
{
    public IList<MobilePayStore> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    public MobilePayStorePageResult()
    {
        Entries = new List<MobilePayStore>();
    }
}
