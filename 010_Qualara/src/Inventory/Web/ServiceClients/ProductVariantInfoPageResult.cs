/*
 * Holds one page of variant info rows, where Entries starts empty and OverallEntryCount may be
 * null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantInfoPageResult : IPageResult<ProductVariantInfo>
{
    public IList<ProductVariantInfo> Entries { get; set; } = new List<ProductVariantInfo>();

    public int? OverallEntryCount { get; set; }
}
