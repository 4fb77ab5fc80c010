/*
 * One page of discounts plus an optional overall count; the constructor starts Entries empty, so
 * an empty page needs no extra setup.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscountPagedResult : IPageResult<Discount>
{
    public IList<Discount> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public DiscountPagedResult()
    {
        Entries = new List<Discount>();
    }
}
