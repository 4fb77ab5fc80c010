/*
 * Asks for one page of incoming email categories that belong to the required
 * AccountingMetadataRecordId. Offset and Count give the slice and SortInfo gives the order.
 * Optional name patterns, creator and updater id lists, and created or updated time ranges narrow
 * the result only when they hold a value. Both ranges take nullable DateTimeOffset bounds.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetIncomingEmailCategoryPageRequest : IRequest, IGetEntryPageRequestBase
{
    public GetIncomingEmailCategoryPageRequest()
    {
        // An empty sort list keeps SortInfo non-null for callers that add sort keys to it.
        SortInfo = new List<IncomingEmailCategorySortInfo>();
    }

    public required int AccountingMetadataRecordId { get; set; }

    /// <inheritdoc />
    public required int Count { get; set; }

    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    public Optional<IList<int>> CreatedByUserIds { get; set; }

    public Optional<string> DisplayNamePattern { get; set; }

    /// <inheritdoc cref="IGetEntryPageRequestBase.IncludeOverallEntryCount" />
    public bool? IncludeOverallEntryCount { get; set; }

    /// <inheritdoc />
    public required int Offset { get; set; }

    /// <inheritdoc />
    public IList<IncomingEmailCategorySortInfo> SortInfo { get; set; }

    public Optional<string> SystemNamePattern { get; set; }

    public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

    public Optional<IList<int>> UpdatedByUserIds { get; set; }
}
