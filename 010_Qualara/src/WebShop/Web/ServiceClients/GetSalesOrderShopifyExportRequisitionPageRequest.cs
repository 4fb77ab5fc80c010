using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of sales order Shopify export requisitions.
/// </summary>
public class GetSalesOrderShopifyExportRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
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
    ///     Gets and sets the sales order name filter.
    /// </summary>
    public Optional<string?> OrderName { get; set; }


    /// <summary>
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<SalesOrderShopifyExportRequisitionSortInfo> SortInfo { get; set; }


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
    ///     Initializes a new instance of the <see cref="GetSalesOrderShopifyExportRequisitionPageRequest" /> class.
    /// </summary>
    public GetSalesOrderShopifyExportRequisitionPageRequest()
    {
        // SortInfo starts as an empty list so a request constructed with only the required Count
        // and Offset never holds a null sort collection. OrderName and Error are Optional string
        // filters, so an unset filter is kept distinct from one explicitly set to null. WebshopId
        // is Optional as well, so leaving it unset is not the same as asking for id zero.
        this.SortInfo = new List<SalesOrderShopifyExportRequisitionSortInfo>();
    }
}
