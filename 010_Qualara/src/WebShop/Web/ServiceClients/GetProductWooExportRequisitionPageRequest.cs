using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of product WooCommerce export requisitions.
/// </summary>
public class GetProductWooExportRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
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
    ///     Gets and sets the kind filters.
    /// </summary>
    public Optional<IList<ProductWooExportRequisitionKind>> Kinds { get; set; }


    /// <summary>
    ///     Gets and sets the offset for pagination.
    /// </summary>
    public required int Offset { get; set; }


    /// <summary>
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<ProductExportWooExportRequisitionSortInfo> SortInfo { get; set; }


    /// <summary>
    ///     Gets and sets the state filters.
    /// </summary>
    public Optional<IList<BackgroundWorkerRequisitionState>> States { get; set; }


    /// <summary>
    ///     Gets and sets the update date range filter.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> UpdatedAtRange { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GetProductWooExportRequisitionPageRequest" /> class.
    /// </summary>
    public GetProductWooExportRequisitionPageRequest()
    {
        // SortInfo is the one collection not wrapped in Optional, so it is initialised here to an
        // empty list; without this, a request built with only the required Count and Offset would
        // carry a null list. The other list, Kinds, is Optional and stays unset unless assigned,
        // which keeps "no kind filter" separate from an explicitly given list, even an empty one.
        this.SortInfo = new List<ProductExportWooExportRequisitionSortInfo>();
    }
}
