/*
 * Page request for sales subscriptions: required Count and Offset bound the page, SortInfo orders
 * it, and optional filters cover creation, deletion, import, next run and start dates, name
 * patterns, kind, period kinds, invoicing methods and status flags.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesSubscriptionsPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        /// <summary>
        /// SortInfo starts as an empty list, so a request with no sort entries carries an empty
        /// list rather than null.
        /// </summary>
        public GetSalesSubscriptionsPageRequest()
        {
            SortInfo = new List<SalesSubscriptionSortInfo>();
        }

        public required int Count { get; set; }

        /// <summary>
        /// CreatedAt and UpdatedAt use Range&lt;DateTimeOffset?&gt;, while DeletedAt, ImportedAt,
        /// NextRunAt and StartAt use NullableDateRangeFilter.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

        public Optional<NullableDateRangeFilter> DeletedAt { get; set; }

        public Optional<string> DisplayNamePattern { get; set; }

        public Optional<NullableDateRangeFilter> ImportedAt { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<IReadOnlyList<SalesSubscriptionInvoicingMethod>> InvoicingMethods { get; set; }

        public Optional<BoolFilterOptions> IsDeleted { get; set; }

        public Optional<BoolFilterOptions> IsPaused { get; set; }

        public Optional<SalesSubscriptionKind> Kind { get; set; }

        public Optional<NullableDateRangeFilter> NextRunAt { get; set; }

        public required int Offset { get; set; }

        public Optional<IReadOnlyList<SalesSubscriptionPeriodKind>> PeriodKinds { get; set; }

        public Optional<BoolFilterOptions> ShouldIntegrateWithBillwerk { get; set; }

        public IList<SalesSubscriptionSortInfo> SortInfo { get; set; }

        public Optional<NullableDateRangeFilter> StartAt { get; set; }

        public Optional<string> SystemNamePattern { get; set; }

        public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
    }
}
