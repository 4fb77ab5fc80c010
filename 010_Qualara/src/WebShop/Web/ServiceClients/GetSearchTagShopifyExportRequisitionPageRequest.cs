using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of search tag Shopify export requisitions.
/// </summary>
public class GetSearchTagShopifyExportRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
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
    ///     Gets and sets the offset for pagination.
    /// </summary>
    public required int Offset { get; set; }


    /// <summary>
    ///     Gets and sets the search tag display name filter.
    /// </summary>
    public Optional<string?> SearchTagDisplayName { get; set; }


    /// <summary>
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<SearchTagShopifyExportRequisitionSortInfo> SortInfo { get; set; }


    /// <summary>
    ///     Gets and sets the state filters.
    /// </summary>
    public Optional<IList<BackgroundWorkerRequisitionState>> States { get; set; }


    /// <summary>
    ///     Gets and sets the update date range filter.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> UpdatedAtRange { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GetSearchTagShopifyExportRequisitionPageRequest" /> class.
    /// </summary>
    public GetSearchTagShopifyExportRequisitionPageRequest()
    {
        // Initialises SortInfo to an empty list so code adding sort criteria or reading them needs
        // no null guard. The display-name filter here is named SearchTagDisplayName, while the
        // WooCommerce counterpart calls it DisplayName. Renaming either changes the member callers
        // use. Like the other filters it is Optional, so leaving it unset differs from setting it
        // to null.
        this.SortInfo = new List<SearchTagShopifyExportRequisitionSortInfo>();
    }
}
