using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of WooCommerce Sales Order callbacks.
/// </summary>
public class GetSalesOrderCallbackPageRequest : IRequest, IGetEntryPageRequestBase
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
    ///     Gets and sets whether to include the overall entry count.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }


    /// <summary>
    ///     Gets and sets the offset for pagination.
    /// </summary>
    public required int Offset { get; set; }


    /// <summary>
    ///     Gets and sets the processing result kinds to filter by.
    /// </summary>
    public Optional<List<WooSalesOrderProcessingResultKind>> ResultKinds { get; set; }


    /// <summary>
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<WooSalesOrderCallbackSortInfo> SortInfo { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GetSalesOrderCallbackPageRequest" /> class.
    /// </summary>
    public GetSalesOrderCallbackPageRequest()
    {
        // Initialises SortInfo to an empty list, because unlike the Optional filters it has no
        // unset state and is not required. ResultKinds is typed as a concrete List rather than
        // IList, as in the other requests. Leaving it unset keeps it distinct from an empty list.
        // This request has no state, error or update-date filters, only a creation range and
        // result kinds.
        this.SortInfo = new List<WooSalesOrderCallbackSortInfo>();
    }
}
