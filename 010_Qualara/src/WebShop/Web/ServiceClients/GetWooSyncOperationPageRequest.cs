using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of WooCommerce synchronization operations.
/// </summary>
public class GetWooSyncOperationPageRequest : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    ///     Gets and sets the completion timestamp range filter.
    /// </summary>
    public Optional<NullableDateRangeFilter> CompletedAt { get; set; }


    /// <summary>
    ///     Gets and sets the number of entries to retrieve.
    /// </summary>
    public required int Count { get; set; }


    /// <summary>
    ///     Gets and sets the creation date range filter.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> CreatedAtRange { get; set; }


    /// <summary>
    ///     Gets and sets whether to include the overall entry count.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }


    /// <summary>
    ///     Gets and sets the offset for pagination.
    /// </summary>
    public required int Offset { get; set; }


    /// <summary>
    ///     Gets and sets the list of sync operation result codes to filter by.
    /// </summary>
    public Optional<List<WooSyncResultCode>> ResultCodes { get; set; }


    /// <summary>
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<WooSyncOperationSortInfo> SortInfo { get; set; }


    /// <summary>
    ///     Gets and sets the start timestamp range filter.
    /// </summary>
    public Optional<NullableDateRangeFilter> StartedAt { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GetWooSyncOperationPageRequest" /> class.
    /// </summary>
    public GetWooSyncOperationPageRequest()
    {
        // SortInfo is initialised to an empty list because it is not required. This request
        // filters by StartedAt and CompletedAt as NullableDateRangeFilter, besides CreatedAtRange
        // as a Range of nullable offsets. It has no UpdatedAtRange. ResultCodes is a concrete List
        // wrapped in Optional, so leaving it unset is distinct from passing an empty list.
        this.SortInfo = new List<WooSyncOperationSortInfo>();
    }
}
