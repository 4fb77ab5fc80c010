using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of sales order WooCommerce export requisitions.
/// </summary>
public class GetSalesOrderWooExportRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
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
    ///     Gets and sets the identifier filter.
    /// </summary>
    public Optional<string?> Identifier { get; set; }


    /// <summary>
    ///     Gets and sets whether to include the overall entry count.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }


    /// <summary>
    ///     Gets and sets the offset for pagination.
    /// </summary>
    public required int Offset { get; set; }


    /// <summary>
    ///     Gets and sets the sales order state filters.
    /// </summary>
    public Optional<IList<SalesOrderState>> SalesOrderStates { get; set; }


    /// <summary>
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<SalesOrderWooExportRequisitionSortInfo> SortInfo { get; set; }


    /// <summary>
    ///     Gets and sets the state filters.
    /// </summary>
    public Optional<IList<BackgroundWorkerRequisitionState>> States { get; set; }


    /// <summary>
    ///     Gets and sets the update date range filter.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> UpdatedAtRange { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GetSalesOrderWooExportRequisitionPageRequest" /> class.
    /// </summary>
    public GetSalesOrderWooExportRequisitionPageRequest()
    {
        // Gives SortInfo a non-null empty list, since it is neither required nor Optional. This
        // request adds SalesOrderStates alongside States: the first filters on the sales order's
        // own state type, the second on the background worker requisition state. Both are
        // Optional, so leaving either unset differs from passing an empty list. Count and Offset
        // must be given by every caller.
        this.SortInfo = new List<SalesOrderWooExportRequisitionSortInfo>();
    }
}
