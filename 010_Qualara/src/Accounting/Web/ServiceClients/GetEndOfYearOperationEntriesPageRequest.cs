/*
 * Page request for the financial entries of one end-of-year operation: a required operation id and
 * required Offset and Count, plus a long set of optional filters, each wrapped in Optional. It
 * implements both IRequest and IGetEntryPageRequestBase, so it can be passed wherever either
 * interface is taken. The filters come as ranges over nullable types, id lists, single ids, text
 * values and small filter objects. Nothing in the class combines, orders or checks them.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEndOfYearOperationEntriesPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// Required, so the compiler rejects an object initializer that omits it; no range check is
        /// made here, so zero or negative ids pass.
        /// </summary>
        public required int EndOfYearOperationId { get; set; }
        /// <summary>
        /// Sits apart from the alphabetical filter block below; like those filters it is
        /// Optional-wrapped rather than required.
        /// </summary>
        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public Optional<int> ActorId { get; set; }
        public Optional<string> AlternativeAppendixNumber { get; set; }
        public Optional<Range<decimal?>> Amount { get; set; }
        public Optional<Range<DateTimeOffset?>> AppendixCreatedAt { get; set; }
        public Optional<int> AppendixId { get; set; }
        public Optional<int> AppendixNumber { get; set; }
        public Optional<NullableEntityIdFilter> AppendixRelatedActorId { get; set; }
        public Optional<AppendixAttachmentExistenceOptions> AttachmentsExistence { get; set; }
        public Optional<IList<int>> BelongsToProductInstanceIds { get; set; }
        public Optional<Range<DateTimeOffset?>> BookedAt { get; set; }
        public Optional<IList<int>> BookedByUserIds { get; set; }
        public Optional<IList<int>> BookingOperationNumbers { get; set; }
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
        public Optional<Range<decimal?>> Credit { get; set; }
        public Optional<IList<int>> CurrencyIds { get; set; }
        public Optional<Range<decimal?>> CurrencyRate { get; set; }
        public Optional<Range<decimal?>> Debit { get; set; }
        public Optional<string> Description { get; set; }
        public Optional<IList<int>> DraftIds { get; set; }
        public Optional<NullableDateRangeFilter> DueDate { get; set; }
        public Optional<IList<int>> EntryTypeIds { get; set; }
        public Optional<string> FinancialAccountDisplayName { get; set; }
        public Optional<IList<int>> FinancialAccountIds { get; set; }
        public Optional<Range<int?>> FinancialAccountNumber { get; set; }
        public Optional<Range<DateTimeOffset?>> FinancialDate { get; set; }
        public Optional<BoolFilterOptions> HasProductInstanceOptions { get; set; }
        public Optional<string> InvoiceIdentifier { get; set; }
        public Optional<int> MetadataRecordId { get; set; }
        public Optional<IList<ProductInstanceEntryKind>> ProductInstanceEntryKinds { get; set; }
        public Optional<IList<int>> ProductInstanceIds { get; set; }
        public Optional<IList<int>> RelatedProductInstanceIds { get; set; }
        public Optional<int> UserId { get; set; }
        public Optional<IList<int>> VatTypeIds { get; set; }

        /// <summary>
        /// Count and Offset are both required plain ints, unlike the Optional filters; this class
        /// sets no bounds on either of them.
        /// </summary>
        public required int Count { get; set; }

        public required int Offset { get; set; }

        /// <summary>
        /// Optional request to include the overall (total) entry count.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }
    }
}
