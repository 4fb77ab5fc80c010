using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of product Shopify export requisitions.
/// </summary>
public class GetProductShopifyExportRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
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
    public Optional<IList<ProductShopifyExportKind>> Kinds { get; set; }


    /// <summary>
    ///     Gets and sets the offset for pagination.
    /// </summary>
    public required int Offset { get; set; }


    /// <summary>
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<ProductShopifyExportRequisitionSortInfo> SortInfo { get; set; }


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
    ///     Initializes a new instance of the <see cref="GetProductShopifyExportRequisitionPageRequest" /> class.
    /// </summary>
    public GetProductShopifyExportRequisitionPageRequest()
    {
        // Starts SortInfo as an empty list so callers can append criteria without a null check and
        // an unsorted request still carries a non-null collection. Unlike the WooCommerce
        // requests, this one filters by kind and by an Optional webshop id, where an unset
        // WebshopId is kept apart from any concrete id, including zero. Count and Offset are
        // required and are never defaulted here.
        this.SortInfo = new List<ProductShopifyExportRequisitionSortInfo>();
    }
}
