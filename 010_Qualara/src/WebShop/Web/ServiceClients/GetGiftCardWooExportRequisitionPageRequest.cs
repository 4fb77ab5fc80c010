using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of gift card WooCommerce export requisitions.
/// </summary>
public class GetGiftCardWooExportRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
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
    ///     Gets and sets the list of sorting criteria.
    /// </summary>
    public IList<GiftCardWooExportRequisitionSortInfo> SortInfo { get; set; }


    /// <summary>
    ///     Gets and sets the state filters.
    /// </summary>
    public Optional<IList<BackgroundWorkerRequisitionState>> States { get; set; }


    /// <summary>
    ///     Gets and sets the update date range filter.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> UpdatedAtRange { get; set; }


    /// <summary>
    ///     Gets and sets the web code filter.
    /// </summary>
    public Optional<string?> WebCode { get; set; }



    /// <summary>
    ///     Initializes a new instance of the <see cref="GetGiftCardWooExportRequisitionPageRequest" /> class.
    /// </summary>
    public GetGiftCardWooExportRequisitionPageRequest()
    {
        // SortInfo is not marked required, so the constructor gives it an empty list; code that
        // adds sort criteria or enumerates them can then rely on a non-null collection. An empty
        // list means no caller-chosen ordering. Filters such as Error, Identifier and WebCode are
        // wrapped in Optional, so an unset filter stays distinct from one explicitly set to null,
        // while Count and Offset must always be given because they are required.
        this.SortInfo = new List<GiftCardWooExportRequisitionSortInfo>();
    }
}
