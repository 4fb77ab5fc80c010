/*
 * Asks for one page of incoming email messages, with Offset and Count as the slice and SortInfo as
 * the order. Optional filters cover text patterns, organizational units, categories, states,
 * source kinds, extraction states and dates. The approve, complete, discard and reject steps each
 * get a time filter and a user id filter. PropertiesToLoad chooses which parts of each returned
 * entry are filled in. Only filters holding a value take part.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetIncomingEmailMessagePageRequest : IRequest, IGetEntryPageRequestBase
{
    public GetIncomingEmailMessagePageRequest()
    {
        // The empty list keeps SortInfo non-null, so sort keys can be added straight away.
        SortInfo = new List<IncomingEmailMessageSortInfo>();
    }

    /// <summary>
    /// ApprovedAt, CompletedAt, DiscardedAt and RejectedAt all use NullableDateRangeFilter, and
    /// each is paired with a list of the user ids who took that step.
    /// </summary>
    public Optional<NullableDateRangeFilter> ApprovedAt { get; set; }

    public Optional<IList<int>> ApprovedByUserIds { get; set; }

    /// <summary>
    /// CategoryIdsFilter is a NullableEntityIdsFilter rather than a plain id list like
    /// OrganizationalUnitIds.
    /// </summary>
    public Optional<NullableEntityIdsFilter> CategoryIdsFilter { get; set; }

    public Optional<NullableDateRangeFilter> CompletedAt { get; set; }

    public Optional<IList<int>> CompletedByUserIds { get; set; }

    /// <inheritdoc />
    public required int Count { get; set; }

    /// <summary>
    /// CreatedAt and Date are plain nullable ranges, unlike the nullable-date filters used for the
    /// workflow steps.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    public Optional<IReadOnlyList<IncomingEmailMessageDataExtractionState>> DataExtractionStates { get; set; }

    public Optional<Range<DateTimeOffset?>> Date { get; set; }

    public Optional<NullableDateRangeFilter> DiscardedAt { get; set; }

    public Optional<IList<int>> DiscardedByUserIds { get; set; }

    public Optional<string> HostPattern { get; set; }

    /// <inheritdoc cref="IGetEntryPageRequestBase.IncludeOverallEntryCount" />
    public bool? IncludeOverallEntryCount { get; set; }

    public Optional<string> NotePattern { get; set; }

    /// <inheritdoc />
    public required int Offset { get; set; }

    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    /// <summary>
    /// The properties to load for each result entry.
    /// </summary>
    public Optional<IncomingEmailMessagePageEntryProperties> PropertiesToLoad { get; set; }

    public Optional<NullableDateRangeFilter> RejectedAt { get; set; }

    public Optional<IList<int>> RejectedByUserIds { get; set; }

    public Optional<string> SenderEmailPattern { get; set; }

    public Optional<string> SenderNamePattern { get; set; }

    /// <inheritdoc />
    public IList<IncomingEmailMessageSortInfo> SortInfo { get; set; }

    public Optional<IReadOnlyList<IncomingEmailMessageSourceKind>> SourceKinds { get; set; }

    public Optional<IList<IncomingEmailMessageState>> States { get; set; }

    public Optional<string> SubjectPattern { get; set; }

    public Optional<string> UserNamePattern { get; set; }
}
