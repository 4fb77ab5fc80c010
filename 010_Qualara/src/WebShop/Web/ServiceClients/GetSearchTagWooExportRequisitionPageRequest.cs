using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of search tag WooCommerce export requisitions.
/// </summary>
public class GetSearchTagWooExportRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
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
    ///     Gets and sets the display name filter.
    /// </summary>
    public Optional<string?> DisplayName { get; set; }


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
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<SearchTagWooExportRequisitionSortInfo> SortInfo { get; set; }


    /// <summary>
    ///     Gets and sets the state filters.
    /// </summary>
    public Optional<IList<BackgroundWorkerRequisitionState>> States { get; set; }


    /// <summary>
    ///     Gets and sets the update date range filter.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> UpdatedAtRange { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GetSearchTagWooExportRequisitionPageRequest" /> class.
    /// </summary>
    public GetSearchTagWooExportRequisitionPageRequest()
    {
        // SortInfo begins as an empty list because it is neither required nor Optional and would
        // otherwise be null after construction. DisplayName, Error, the two date ranges and States
        // are Optional filters, so each one left unset stays distinct from one set to null or to
        // an empty value. This request has no webshop filter.
        this.SortInfo = new List<SearchTagWooExportRequisitionSortInfo>();
    }
}
