using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents a page result for product WooCommerce export requisitions.
/// </summary>
public class ProductExportWooExportRequisitionPageResult : IPageResult<ProductWooExportRequisition>
{
    /// <summary>
    ///     Gets and sets the list of entries on this page.
    /// </summary>
    public IList<ProductWooExportRequisition> Entries { get; set; }


    /// <summary>
    ///     Gets and sets the overall count of entries across all pages.
    /// </summary>
    public int? OverallEntryCount { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="ProductExportWooExportRequisitionPageResult" /> class.
    /// </summary>
    public ProductExportWooExportRequisitionPageResult()
    {
        // Entries begins empty so an empty page has a non-null collection. OverallEntryCount
        // remains null until set, and null is distinct from zero. The element type is
        // ProductWooExportRequisition, so this name and that type differ by the word Export.
        this.Entries = new List<ProductWooExportRequisition>();
    }
}
