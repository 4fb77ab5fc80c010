using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents a page result for product Shopify export requisitions.
/// </summary>
public class ProductShopifyExportRequisitionPageResult : IPageResult<ProductShopifyExportRequisition>
{
    /// <summary>
    ///     Gets and sets the list of entries on this page.
    /// </summary>
    public IList<ProductShopifyExportRequisition> Entries { get; set; }


    /// <summary>
    ///     Gets and sets the overall count of entries across all pages.
    /// </summary>
    public int? OverallEntryCount { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="ProductShopifyExportRequisitionPageResult" /> class.
    /// </summary>
    public ProductShopifyExportRequisitionPageResult()
    {
        // Entries is created empty so consumers can enumerate a page with no matches without a
        // null check. OverallEntryCount is nullable and is left null unless assigned, so null is
        // distinct from a total of zero.
        this.Entries = new List<ProductShopifyExportRequisition>();
    }
}
