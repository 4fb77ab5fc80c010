/*
 * Holds a sales orders filter with no paging or sort fields; no property is required and each is
 * wrapped in Optional, so any criterion may be left unset. Filters take a few shapes: StringFilter
 * for address, country, postal and identifier text, plain string patterns, BoolFilterOptions for
 * flag conditions, Range and range filter types for dates and amounts, and lists of ids or enum
 * values. Implementing ISalesOrdersFilter and ISalesOrdersPageBaseFilter lets code written against
 * either interface take this request as its filter.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Models;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// API access to document readyness status on SalesOs page header status card.
    /// </summary>
    public class GetSalesOrdersReadinessStatisticsRequest : IRequest, IPolymorphicModel, ISalesOrdersFilter, ISalesOrdersPageBaseFilter
    {
        public Optional<StringFilter> AddressLine1Filter { get; set; }

        public Optional<StringFilter> AddressLine2Filter { get; set; }

        /// <summary>
        /// AnyItemBlocksInvoicing, AwaitsDelivery, HasMissingInstances, HasPendingTimeTracking,
        /// IsCollected and SupportBulkInvoicing take BoolFilterOptions, not bool.
        /// </summary>
        public Optional<BoolFilterOptions> AnyItemBlocksInvoicing { get; set; }

        public Optional<int> AssigneeUserId { get; set; }

        public Optional<BoolFilterOptions> AwaitsDelivery { get; set; }

        /// <summary>
        /// Entries are nullable SalesOrderClaimState values, so the list can hold null beside real
        /// states.
        /// </summary>
        public Optional<IReadOnlyList<SalesOrderClaimState?>> ClaimStates { get; set; }

        /// <summary>
        /// Holds a list of unit ids, not a single id.
        /// </summary>
        public Optional<IList<int>> CollectAtOrganizationalUnitId { get; set; }

        public Optional<IList<int>> ContactPersonActorIds { get; set; }

        public Optional<StringFilter> CountryFilter { get; set; }

        /// <summary>
        /// CreatedAt, StockedAt and UpdatedAt use Range&lt;DateTimeOffset?&gt;, while DeliveredAt,
        /// InvoiceDate, MainTaskDatesFilter and PromisedCompletionDate use NullableDateRangeFilter.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

        public Optional<int> CustomerActorId { get; set; }

        public Optional<StringFilter> CustomerEanFilter { get; set; }

        /// <summary>
        /// CustomerIdentificationPattern and the other Pattern properties are plain strings, unlike
        /// the StringFilter properties.
        /// </summary>
        public Optional<string> CustomerIdentificationPattern { get; set; }

        public Optional<NullableDateRangeFilter> DeliveredAt { get; set; }

        public Optional<IList<EavFieldValueFilter>> EavFieldValueFilters { get; set; }

        public Optional<string> EmailPattern { get; set; }

        /// <summary>
        /// EPayPaymentStates and ClaimStates are read-only lists; the other lists in this request
        /// are IList.
        /// </summary>
        public Optional<IReadOnlyList<SalesOrderEPayPaymentStateKind>> EPayPaymentStates { get; set; }

        /// <summary>
        /// A long, unlike the int ids elsewhere in this request.
        /// </summary>
        public Optional<long> EPayPaymentTransactionId { get; set; }

        public Optional<IList<int>> ExcludeIds { get; set; }

        /// <summary>
        /// ExcludeZeroTotal and HasTasks hold a plain bool inside Optional, unlike the
        /// BoolFilterOptions flags.
        /// </summary>
        public Optional<bool> ExcludeZeroTotal { get; set; }

        public Optional<BoolFilterOptions> HasMissingInstances { get; set; }

        public Optional<BoolFilterOptions> HasPendingTimeTracking { get; set; }

        public Optional<bool> HasTasks { get; set; }

        public Optional<NullableDateRangeFilter> InvoiceDate { get; set; }

        public Optional<int> InvoiceId { get; set; }

        public Optional<string> InvoiceIdentifier { get; set; }

        public Optional<BoolFilterOptions> IsCollected { get; set; }

        public Optional<NullableDateRangeFilter> MainTaskDatesFilter { get; set; }

        public Optional<IList<int>> MainTaskStateIds { get; set; }

        public Optional<Range<int?>> NumericIdentifier { get; set; }

        public Optional<int> OperatorUserId { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public Optional<int> OtherPayerActorId { get; set; }

        public Optional<string> OtherPayerIdentificationPattern { get; set; }

        public Optional<int> ParentSalesOrderId { get; set; }

        public Optional<SalesOrderPlannedStateKind> PlannedStateKind { get; set; }

        public Optional<StringFilter> PostalCodeFilter { get; set; }

        public Optional<StringFilter> PostalDistrictFilter { get; set; }

        public Optional<IList<int>> ProductIds { get; set; }

        public Optional<IList<int>> ProductInstanceIds { get; set; }

        public Optional<string> ProductInstancePattern { get; set; }

        public Optional<NullableDateRangeFilter> PromisedCompletionDate { get; set; }

        public Optional<StringFilter> QuoteIdentifier { get; set; }

        /// <summary>
        /// Readiness holds SalesOrderReadinessKind values and ReadinessStatuses holds
        /// SalesOrderReadinessStatusKind values, two separate enum lists.
        /// </summary>
        public Optional<IList<SalesOrderReadinessKind>> Readiness { get; set; }

        public Optional<IList<SalesOrderReadinessStatusKind>> ReadinessStatuses { get; set; }

        public Optional<IList<int>> RequestorActorIds { get; set; }

        public Optional<string> RequisitionNumberPattern { get; set; }

        public Optional<IList<SalesOrderDispatchState>> SalesOrderDispatchStates { get; set; }

        public Optional<IList<SalesOrderInvoiceState>> SalesOrderInvoiceStates { get; set; }

        public Optional<IList<int>> SalesOrderItemsStateIds { get; set; }

        public Optional<IList<SalesOrderPrebookedPaymentState>> SalesOrderPrebookedPaymentStates { get; set; }

        public Optional<IList<SalesOrderState>> SalesOrderStates { get; set; }

        public Optional<IList<int>> SalesOrderTypeIds { get; set; }

        public Optional<string> SearchPattern { get; set; }

        public Optional<Range<DateTimeOffset?>> StockedAt { get; set; }

        public Optional<BoolFilterOptions> SupportBulkInvoicing { get; set; }

        public Optional<IList<SalesOrderTasksStateKind>> TasksStateKinds { get; set; }

        public Optional<IList<int>> TaskTypesIds { get; set; }

        /// <summary>
        /// Total and TotalWithoutVat use Range&lt;decimal?&gt;, while the two
        /// TotalAmountWithoutActionCodes properties use DecimalRangeFilter.
        /// </summary>
        public Optional<Range<decimal?>> Total { get; set; }

        public Optional<DecimalRangeFilter> TotalAmountWithoutActionCodes { get; set; }

        public Optional<DecimalRangeFilter> TotalAmountWithoutActionCodesExcludeVat { get; set; }

        public Optional<Range<decimal?>> TotalWithoutVat { get; set; }

        public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
    }
}
