/*
 * Paging request for Vipps sales units. The required Offset and Count pick the window of entries.
 * Optional-wrapped fields filter by creation and update time ranges, creating or updating user
 * ids, organizational unit ids, a display-name pattern and a merchant-serial-number pattern.
 * IncludeOverallEntryCount is a nullable flag for the total. SortInfo starts as an empty list, not
 * null.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class GetVippsSalesUnitPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int Count { get; set; }

    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    public Optional<IList<int>> CreatedByUserIds { get; set; }

    public Optional<string> DisplayNamePattern { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public Optional<string> MerchantSerialNumberPattern { get; set; }

    public required int Offset { get; set; }

    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    public IList<VippsSalesUnitSortInfo> SortInfo { get; set; } = new List<VippsSalesUnitSortInfo>();

    public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

    public Optional<IList<int>> UpdatedByUserIds { get; set; }
}
