/*
 * Page request over financial entries with required Offset and Count, a sort list, and many
 * optional filters wrapped in Optional. The filters cover ids, id lists, amount and date ranges,
 * text patterns, and nullable id and date filter objects. The constructor sets SortInfo to an
 * empty list, so a request built without sorting never carries null there. Nothing in the class
 * checks that the filters agree with each other.
 */
using System;
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Get page of financial entries
/// </summary>
public class GetFinancialEntryPageRequest : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    /// Two VAT type filters sit side by side, one for draft entries and one without that qualifier,
    /// and both take NullableEntityIdsFilter.
    /// </summary>
    public Optional<NullableEntityIdsFilter> DraftEntryVatTypeIdsFilter { get; set; }
    public Optional<NullableEntityIdsFilter> VatTypeIdsFilter { get; set; }
    public Optional<string> InvoiceIdentifierPattern { get; set; }
    public Optional<string> AlternativeAppendixNumberPattern { get; set; }
    public Optional<NullableDateRangeFilter> VatSettledAt { get; set; }
    public Optional<EntryKind> EntryKind { get; set; }

    /// <summary>
    /// sorting
    /// </summary>
    public IList<SortInfo> SortInfo { get; set; }

    /// <summary>
    /// This single AccountId is a separate property from the SourceAccountIds list further down.
    /// </summary>
    public Optional<int> AccountId { get; set; }
    public Optional<int> ActorId { get; set; }
    public Optional<string> AlternativeAppendixNumber { get; set; }
    public Optional<Range<decimal?>> Amount { get; set; }
    public Optional<IList<int>> AppendixIds { get; set; }
    public Optional<IList<int>> AppendixNumbers { get; set; }
    public Optional<NullableEntityIdFilter> AppendixRelatedActorId { get; set; }
    public Optional<bool> IncludeAppendixRelatedActors { get; set; }
    public Optional<Range<decimal?>> Credit { get; set; }
    public Optional<IList<int>> BookedByUserIds { get; set; }
    public Optional<Range<DateTimeOffset?>> BookedAt { get; set; }
    public Optional<Range<decimal?>> Debit { get; set; }
    public Optional<string> DescriptionPattern { get; set; }
    public Optional<NullableDateRangeFilter> DueDate { get; set; }
    public Optional<FinancialEntryExternalReference> ExternalReference { get; set; }
    /// <summary>
    /// The financial date bounds are two separate Optional values rather than one Range, so either
    /// end can be set alone.
    /// </summary>
    public Optional<System.DateTimeOffset> FinancialDateFrom { get; set; }
    public Optional<System.DateTimeOffset> FinancialDateTo { get; set; }

    /// <summary>
    /// offset
    /// </summary>
    public required int Offset { get; set; }

    public required int Count { get; set; }

    /// <summary>
    /// Optional request to include the overall (total) entry count.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }

    public Optional<IList<int>> InstanceIds { get; set; }
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }
    public Optional<IList<int>> SourceAccountIds { get; set; }
    public Optional<int> MetadataRecordId { get; set; }

    public GetFinancialEntryPageRequest()
    {
        SortInfo = new List<SortInfo>();
    }
}
