/*
 * Describes the full set of criteria for searching sales orders. It adds address, delivery,
 * invoicing, payment, task, readiness, state and amount criteria to those inherited from
 * ISalesOrdersPageBaseFilter. Every criterion is an Optional<T>, and its inner type decides its
 * shape: StringFilter for address and code fields, plain strings for patterns and identifiers,
 * BoolFilterOptions for most yes/no criteria, and lists of ids or enum values for multi-choice
 * criteria. Date and amount criteria use three different range types, so code that maps this
 * filter must handle each one by its own type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Models;
using System;
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Extends ISalesOrdersPageBaseFilter, so any implementation also carries every shared
    /// criterion from that interface.
    /// </summary>
    public interface ISalesOrdersFilter : ISalesOrdersPageBaseFilter
    {
        Optional<StringFilter> AddressLine1Filter { get; set; }
        Optional<StringFilter> AddressLine2Filter { get; set; }
        Optional<BoolFilterOptions> AnyItemBlocksInvoicing { get; set; }
        Optional<int> AssigneeUserId { get; set; }
        Optional<BoolFilterOptions> AwaitsDelivery { get; set; }
        /// <summary>
        /// The list items are nullable SalesOrderClaimState values, so null can appear as one of
        /// the listed claim states.
        /// </summary>
        Optional<IReadOnlyList<SalesOrderClaimState?>> ClaimStates { get; set; }
        Optional<IList<int>> CollectAtOrganizationalUnitId { get; set; }
        Optional<StringFilter> CountryFilter { get; set; }
        Optional<StringFilter> CustomerEanFilter { get; set; }
        /// <summary>
        /// DeliveredAt uses NullableDateRangeFilter, while StockedAt further down uses
        /// Range&lt;DateTimeOffset?&gt; for a similar date span.
        /// </summary>
        Optional<NullableDateRangeFilter> DeliveredAt { get; set; }
        Optional<IReadOnlyList<SalesOrderEPayPaymentStateKind>> EPayPaymentStates { get; set; }
        Optional<long> EPayPaymentTransactionId { get; set; }
        /// <summary>
        /// Returns orders that are missing an instance
        /// </summary>
        Optional<BoolFilterOptions> HasMissingInstances { get; set; }
        Optional<BoolFilterOptions> HasPendingTimeTracking { get; set; }

        /// <summary>
        /// HasTasks is a plain bool, unlike the BoolFilterOptions used by the neighbouring yes/no
        /// criteria.
        /// </summary>
        Optional<bool> HasTasks { get; set; }
        Optional<NullableDateRangeFilter> InvoiceDate { get; set; }
        /// <summary>
        /// InvoiceId selects by numeric id, while InvoiceIdentifier on the next line takes the
        /// identifier as a string.
        /// </summary>
        Optional<int> InvoiceId { get; set; }
        Optional<string> InvoiceIdentifier { get; set; }
        Optional<BoolFilterOptions> IsCollected { get; set; }
        Optional<NullableDateRangeFilter> MainTaskDatesFilter { get; set; }
        Optional<IList<int>> MainTaskStateIds { get; set; }
        Optional<IList<int>> OrganizationalUnitIds { get; set; }
        /// <summary>
        /// The other payer can be given as an actor id here or as an identification pattern string
        /// on the next line.
        /// </summary>
        Optional<int> OtherPayerActorId { get; set; }
        Optional<string> OtherPayerIdentificationPattern { get; set; }
        Optional<int> ParentSalesOrderId { get; set; }
        Optional<SalesOrderPlannedStateKind> PlannedStateKind { get; set; }
        Optional<StringFilter> PostalCodeFilter { get; set; }
        Optional<StringFilter> PostalDistrictFilter { get; set; }
        Optional<NullableDateRangeFilter> PromisedCompletionDate { get; set; }
        /// <summary>
        /// QuoteIdentifier is a StringFilter rather than the plain string used for
        /// InvoiceIdentifier.
        /// </summary>
        Optional<StringFilter> QuoteIdentifier { get; set; }
        Optional<IList<SalesOrderReadinessKind>> Readiness { get; set; }
        Optional<IList<SalesOrderReadinessStatusKind>> ReadinessStatuses { get; set; }
        Optional<string> RequisitionNumberPattern { get; set; }
        Optional<IList<SalesOrderDispatchState>> SalesOrderDispatchStates { get; set; }
        Optional<IList<SalesOrderInvoiceState>> SalesOrderInvoiceStates { get; set; }
        Optional<IList<SalesOrderState>> SalesOrderStates { get; set; }
        Optional<Range<DateTimeOffset?>> StockedAt { get; set; }
        /// <summary>
        /// Returns orders that support bulk invoicing
        /// </summary>
        Optional<BoolFilterOptions> SupportBulkInvoicing { get; set; }
        Optional<IList<SalesOrderTasksStateKind>> TasksStateKinds { get; set; }
        Optional<IList<int>> TaskTypesIds { get; set; }
        /// <summary>
        /// These two decimal range criteria both apply to the total without action codes, and the
        /// second one's name marks VAT as excluded. Both use DecimalRangeFilter, not the
        /// Range&lt;decimal?&gt; used for TotalWithoutVat.
        /// </summary>
        Optional<DecimalRangeFilter> TotalAmountWithoutActionCodes { get; set; }
        Optional<DecimalRangeFilter> TotalAmountWithoutActionCodesExcludeVat { get; set; }
        Optional<Range<decimal?>> TotalWithoutVat { get; set; }
    }
}
