/*
 * Paging request for Vipps agreements. The required Offset and Count pick the window of entries.
 * Optional-wrapped fields filter by creation and update time ranges, by creating or updating user
 * ids, and by a display-name pattern. IncludeOverallEntryCount is a nullable flag for the total
 * count. SortInfo starts as an empty list, not null.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetVippsAgreementPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int Count { get; set; }

    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    public Optional<IList<int>> CreatedByUserIds { get; set; }

    public Optional<string> DisplayNamePattern { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public required int Offset { get; set; }

    public IList<VippsAgreementSortInfo> SortInfo { get; set; } = new List<VippsAgreementSortInfo>();

    public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

    public Optional<IList<int>> UpdatedByUserIds { get; set; }
}
