using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of Shopify synchronization requisitions.
/// </summary>
public class GetShopifySyncRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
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
    ///     Gets and sets the kind filters.
    /// </summary>
    public Optional<IList<ShopifySyncRequisitionKind>?> Kinds { get; set; }


    /// <summary>
    ///     Gets and sets the offset for pagination.
    /// </summary>
    public required int Offset { get; set; }


    /// <summary>
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<ShopifySyncRequisitionSortInfo> SortInfo { get; set; }


    /// <summary>
    ///     Gets and sets the state filters.
    /// </summary>
    public Optional<IList<BackgroundWorkerRequisitionState>> States { get; set; }


    /// <summary>
    ///     Gets and sets the update date range filter.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> UpdatedAtRange { get; set; }


    /// <summary>
    ///     Gets and sets the optional webshop ID filter.
    /// </summary>
    public Optional<int> WebshopId { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GetShopifySyncRequisitionPageRequest" /> class.
    /// </summary>
    public GetShopifySyncRequisitionPageRequest()
    {
        // Gives SortInfo an empty list so it is never null. Kinds differs from the other kind
        // filters in that it is Optional of a nullable list, so it has three states: unset,
        // explicitly null, or a concrete list that may be empty. Code matching on Kinds has to
        // handle all three states. WebshopId is Optional, so leaving it unset is not the same as
        // id zero.
        this.SortInfo = new List<ShopifySyncRequisitionSortInfo>();
    }
}
