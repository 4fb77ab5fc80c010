/*
 * One page of MobilePay points of sale; the constructor starts Entries empty, and
 * OverallEntryCount is nullable, so a page may come without a total.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class MobilePayPosPageResult : IPageResult<MobilePayPos>
{
    public IList<MobilePayPos> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    public MobilePayPosPageResult()
    {
        Entries = new List<MobilePayPos>();
    }
}
