using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of import Shopify order requisitions.
/// </summary>
public class GetShopifyOrderImportRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    ///     Gets and sets the number of entries to retrieve.
    /// </summary>
    public required int Count { get; set; }


    /// <summary>
    ///     Gets and sets the creation date range filter.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> CreatedAtRange { get; set; }


    /// <summary>
    ///     Gets and sets the error filter.
    /// </summary>
    public Optional<string?> Error { get; set; }


    /// <summary>
    ///     Gets and sets whether to include the overall entry count.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }


    /// <summary>
    ///     Gets and sets a value indicating whether to include requisitions that were already replaced.
    /// </summary>
    public Optional<bool> IncludeReplaced { get; set; }


    /// <summary>
    ///     Gets and sets the offset for pagination.
    /// </summary>
    public required int Offset { get; set; }


    /// <summary>
    ///     Gets and sets the order name filter.
    /// </summary>
    public Optional<string?> OrderName { get; set; }


    /// <summary>
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<ShopifyOrderImportRequisitionSortInfo> SortInfo { get; set; }


    /// <summary>
    ///     Gets and sets the state filters.
    /// </summary>
    public Optional<IList<BackgroundWorkerRequisitionState>> States { get; set; }


    /// <summary>
    ///     Gets and sets the update date range filter.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> UpdatedAtRange { get; set; }


    /// <summary>
    ///     Gets and sets the webshop id filter.
    /// </summary>
    public Optional<int> WebshopId { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GetShopifyOrderImportRequisitionPageRequest" /> class.
    /// </summary>
    public GetShopifyOrderImportRequisitionPageRequest()
    {
        // Ensures SortInfo is an empty, non-null list after construction. IncludeReplaced is
        // Optional&lt;bool&gt;, so there are three cases: unset, true and false. Unset is not the
        // same as false, so any default for it lies outside this class. WebshopId and OrderName
        // are Optional as well; an unset WebshopId is distinct from a WebshopId of zero.
        this.SortInfo = new List<ShopifyOrderImportRequisitionSortInfo>();
    }
}
