using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents a page result for gift card Shopify synchronization requisitions.
/// </summary>
public class GiftCardShopifySyncRequisitionPageResult : IPageResult<GiftCardShopifySyncRequisition>
{
    /// <summary>
    ///     Gets and sets the list of entries on this page.
    /// </summary>
    public IList<GiftCardShopifySyncRequisition> Entries { get; set; }


    /// <summary>
    ///     Gets and sets the overall count of entries across all pages.
    /// </summary>
    public int? OverallEntryCount { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GiftCardShopifySyncRequisitionPageResult" /> class.
    /// </summary>
    public GiftCardShopifySyncRequisitionPageResult()
    {
        // Entries starts as an empty list so an empty page serialises as an empty collection
        // rather than null. OverallEntryCount stays null unless something sets it, so null is not
        // the same as a count of zero.
        this.Entries = new List<GiftCardShopifySyncRequisition>();
    }
}
