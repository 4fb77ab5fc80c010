/*
 * Holds one page of variant entries, where Entries starts empty and OverallEntryCount is nullable.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantPageResult : IPageResult<ProductVariantPageEntry>
{
    public IList<ProductVariantPageEntry> Entries { get; set; } = new List<ProductVariantPageEntry>();

    public int? OverallEntryCount { get; set; }
}
