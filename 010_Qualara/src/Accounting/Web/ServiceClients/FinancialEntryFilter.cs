/*
 * Holds the criteria for selecting financial entries. Every member is wrapped in Optional, and no
 * member is required, so an empty initializer builds a valid filter. Scalar ids, id lists, text
 * patterns, ranges and dedicated filter types are mixed according to what each criterion needs.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialEntryFilter
{
    public Optional<int> AccountId { get; set; }
    public Optional<int> ActorId { get; set; }
    public Optional<string> AlternativeAppendixNumber { get; set; }
    public Optional<string> AlternativeAppendixNumberPattern { get; set; }
    /// <summary>
    /// Amount, Credit and Debit are ranges of nullable decimals, so each bound of each range can be
    /// null on its own.
    /// </summary>
    public Optional<Range<decimal?>> Amount { get; set; }
    public Optional<IList<int>> AppendixIds { get; set; }
    public Optional<IList<int>> AppendixNumbers { get; set; }
    public Optional<NullableEntityIdFilter> AppendixRelatedActorId { get; set; }
    /// <summary>
    /// BookedAt is one range value, while the financial date below is given as two separate From/To
    /// members.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> BookedAt { get; set; }
    public Optional<IList<int>> BookedByUserIds { get; set; }
    public Optional<Range<decimal?>> Credit { get; set; }
    public Optional<Range<decimal?>> Debit { get; set; }
    /// <summary>
    /// The *Pattern members take a pattern string, as opposed to the exact
    /// AlternativeAppendixNumber above.
    /// </summary>
    public Optional<string> DescriptionPattern { get; set; }
    public Optional<NullableEntityIdsFilter> DraftEntryVatTypeIdsFilter { get; set; }
    public Optional<NullableDateRangeFilter> DueDate { get; set; }
    public Optional<EntryKind> EntryKind { get; set; }
    /// <summary>
    /// Reuses the same type that FinancialEntry exposes as its ExternalReference.
    /// </summary>
    public Optional<FinancialEntryExternalReference> ExternalReference { get; set; }
    public Optional<DateTimeOffset> FinancialDateFrom { get; set; }
    public Optional<DateTimeOffset> FinancialDateTo { get; set; }
    public Optional<IList<int>> InstanceIds { get; set; }
    public Optional<string> InvoiceIdentifierPattern { get; set; }
    public Optional<int> MetadataRecordId { get; set; }
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }
    /// <summary>
    /// Filters on source account ids, which is separate from the single AccountId above.
    /// </summary>
    public Optional<IList<int>> SourceAccountIds { get; set; }
    public Optional<NullableDateRangeFilter> VatSettledAt { get; set; }
    public Optional<NullableEntityIdsFilter> VatTypeIdsFilter { get; set; }
}
