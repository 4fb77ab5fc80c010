/*
 * Declares the criteria an accounting entry filter exposes, covering accounts, actors, appendices,
 * amounts, dates, users, VAT types and organizational units, each wrapped in Optional. Every
 * property has a setter as well as a getter, so an implementation is a mutable filter object.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IFinancialEntryFilter
    {
        public Optional<int> AccountId { get; set; }
        public Optional<int> ActorId { get; set; }
        public Optional<string> AlternativeAppendixNumber { get; set; }
        public Optional<string> AlternativeAppendixNumberPattern { get; set; }
        /// <summary>
        /// Amount, Credit and Debit each take a Range over decimal?, so the range's values may be
        /// null even when the Range itself is present.
        /// </summary>
        public Optional<Range<decimal?>> Amount { get; set; }
        public Optional<IList<int>> AppendixIds { get; set; }
        public Optional<IList<int>> AppendixNumbers { get; set; }
        public Optional<NullableEntityIdFilter> AppendixRelatedActorId { get; set; }
        public Optional<Range<DateTimeOffset?>> BookedAt { get; set; }
        public Optional<IList<int>> BookedByUserIds { get; set; }
        public Optional<Range<decimal?>> Credit { get; set; }
        public Optional<Range<decimal?>> Debit { get; set; }
        public Optional<string> DescriptionPattern { get; set; }
        /// <summary>
        /// Id criteria come in three shapes: plain IList&lt;int&gt; lists, the single
        /// NullableEntityIdFilter on AppendixRelatedActorId, and NullableEntityIdsFilter for the
        /// two VAT type filters.
        /// </summary>
        public Optional<NullableEntityIdsFilter> DraftEntryVatTypeIdsFilter { get; set; }
        public Optional<NullableDateRangeFilter> DueDate { get; set; }
        public Optional<EntryKind> EntryKind { get; set; }
        public Optional<FinancialEntryExternalReference> ExternalReference { get; set; }
        /// <summary>
        /// The financial date is given as two separate Optional&lt;DateTimeOffset&gt; bounds,
        /// whereas BookedAt uses one Range and DueDate and VatSettledAt use
        /// NullableDateRangeFilter.
        /// </summary>
        public Optional<DateTimeOffset> FinancialDateFrom { get; set; }
        public Optional<DateTimeOffset> FinancialDateTo { get; set; }
        public Optional<IList<int>> InstanceIds { get; set; }
        public Optional<string> InvoiceIdentifierPattern { get; set; }
        public Optional<int> MetadataRecordId { get; set; }
        public Optional<IList<int>> OrganizationalUnitIds { get; set; }
        public Optional<IList<int>> SourceAccountIds { get; set; }
        public Optional<NullableDateRangeFilter> VatSettledAt { get; set; }
        public Optional<NullableEntityIdsFilter> VatTypeIdsFilter { get; set; }
    }
}
