/*
 * Holds one page of supplement sets, where Entries starts empty and the nullable OverallEntryCount
 * may leave the total unknown.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductSupplementSetPagedResult : IPageResult<ProductSupplementSet>
{
    public IList<ProductSupplementSet> Entries { get; set; } = new List<ProductSupplementSet>();

    public int? OverallEntryCount { get; set; }
}
