/*
 * Holds one page of product stock summary rows, where Entries starts empty and the nullable
 * OverallEntryCount lets the total be absent.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductStockSummaryPageResult : IPageResult<GetProductStockSummaryResultItem>
{
    public IList<GetProductStockSummaryResultItem> Entries { get; set; } = new List<GetProductStockSummaryResultItem>();

    public int? OverallEntryCount { get; set; }
}
