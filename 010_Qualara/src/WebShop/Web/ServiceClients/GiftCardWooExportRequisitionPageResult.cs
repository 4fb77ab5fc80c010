using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents a page result for gift card WooCommerce export requisitions.
/// </summary>
public class GiftCardWooExportRequisitionPageResult : IPageResult<GiftCardWooExportRequisition>
{
    /// <summary>
    ///     Gets and sets the list of entries on this page.
    /// </summary>
    public IList<GiftCardWooExportRequisition> Entries { get; set; }


    /// <summary>
    ///     Gets and sets the overall count of entries across all pages.
    /// </summary>
    public int? OverallEntryCount { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GiftCardWooExportRequisitionPageResult" /> class.
    /// </summary>
    public GiftCardWooExportRequisitionPageResult()
    {
        // Initialises Entries to an empty list so a page with no matches still exposes a non-null
        // collection. OverallEntryCount is nullable and is left null when unset, so null differs
        // from a total of zero.
        this.Entries = new List<GiftCardWooExportRequisition>();
    }
}
