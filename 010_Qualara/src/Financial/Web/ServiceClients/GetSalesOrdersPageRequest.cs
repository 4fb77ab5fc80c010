/*
 * Collects paging, sorting and filter parameters for a page of sales orders. Count and Offset are
 * the only required members. Every filter is wrapped in Optional, apart from
 * IncludeOverallEntryCount, a nullable bool defaulting to null, and SortInfo, an initially empty
 * list. Besides the paging interface it implements ISalesOrdersFilter and
 * ISalesOrdersPageBaseFilter, and it shares many filter names and types with the quotes page
 * request, so a change to a shared filter may need to be made in both. Filters come in several
 * shapes: plain patterns, StringFilter, BoolFilterOptions, Range and NullableDateRangeFilter.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Models;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrdersPageRequest : IRequest, IGetEntryPageRequestBase, ISalesOrdersFilter, ISalesOrdersPageBaseFilter
{
    public Optional<StringFilter> AddressLine1Filter { get; set; }

    public Optional<StringFilter> AddressLine2Filter { get; set; }

    /// <summary>
    /// Typed BoolFilterOptions, whereas HasTasks and ExcludeZeroTotal are Optional plain bools.
    /// </summary>
    public Optional<BoolFilterOptions> AnyItemBlocksInvoicing { get; set; }

    public Optional<int> AssigneeUserId { get; set; }

    public Optional<BoolFilterOptions> AwaitsDelivery { get; set; }

    /// <summary>
    /// The list elements are nullable SalesOrderClaimState values, so null can appear as an entry
    /// of the list itself.
    /// </summary>
    public Optional<IReadOnlyList<SalesOrderClaimState?>> ClaimStates { get; set; }

    /// <summary>
    /// Holds a list of ids although the name is singular.
    /// </summary>
    public Optional<IList<int>> CollectAtOrganizationalUnitId { get; set; }

    /// <summary>
    /// CompletedAt and the other NullableDateRangeFilter properties use a different range type from
    /// CreatedAt, StartDate, StockedAt and UpdatedAt, which are Range of nullable DateTimeOffset.
    /// </summary>
    public Optional<NullableDateRangeFilter> CompletedAt { get; set; }

    public Optional<IList<int>> ContactPersonActorIds { get; set; }

    public required int Count { get; set; }

    public Optional<StringFilter> CountryFilter { get; set; }

    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    public Optional<int> CustomerActorId { get; set; }

    public Optional<StringFilter> CustomerEanFilter { get; set; }

    public Optional<string> CustomerIdentificationPattern { get; set; }

    /// <summary>
    /// Separate from CustomerActorId and OtherPayerActorId; each is its own Optional int.
    /// </summary>
    public Optional<int> CustomerOrOtherPayerActorId { get; set; }

    public Optional<NullableDateRangeFilter> DeliveredAt { get; set; }

    public Optional<IList<EavFieldValueFilter>> EavFieldValueFilters { get; set; }

    public Optional<string> EmailPattern { get; set; }

    public Optional<IReadOnlyList<SalesOrderEPayPaymentStateKind>> EPayPaymentStates { get; set; }

    /// <summary>
    /// A long, unlike the int ids used elsewhere in this request.
    /// </summary>
    public Optional<long> EPayPaymentTransactionId { get; set; }

    public Optional<IList<int>> ExcludeIds { get; set; }

    /// <summary>
    /// Exclusion counterpart to SalesOrderStates, with the same element type.
    /// </summary>
    public Optional<IList<SalesOrderState>> ExcludeSalesOrderStates { get; set; }

    public Optional<bool> ExcludeZeroTotal { get; set; }

    public Optional<BoolFilterOptions> HasMissingInstances { get; set; }

    public Optional<BoolFilterOptions> HasPendingTimeTracking { get; set; }

    public Optional<bool> HasTasks { get; set; }

    /// <summary>
    /// Holds identifier strings, whereas SalesOrderIds holds numeric ids.
    /// </summary>
    public Optional<IList<string>> Identifiers { get; set; }

    public bool? IncludeOverallEntryCount { get; set; } = null;

    public Optional<NullableDateRangeFilter> InProgressAt { get; set; }

    public Optional<NullableDateRangeFilter> InvoiceDate { get; set; }

    public Optional<int> InvoiceId { get; set; }

    public Optional<string> InvoiceIdentifier { get; set; }

    public Optional<BoolFilterOptions> IsCollected { get; set; }

    public Optional<NullableDateRangeFilter> MainTaskDatesFilter { get; set; }

    public Optional<IList<int>> MainTaskStateIds { get; set; }

    public Optional<Range<int?>> NumericIdentifier { get; set; }

    public required int Offset { get; set; }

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

    /// <summary>
    /// Optional here and typed SalesOrderProperties; the by-ids request makes the same type
    /// required.
    /// </summary>
    public Optional<SalesOrderProperties> PropertiesToLoad { get; set; }

    /// <summary>
    /// A StringFilter on quote identifiers, matching the type of OriginalQuoteIdentifierFilter in
    /// the quotes page request.
    /// </summary>
    public Optional<StringFilter> QuoteIdentifier { get; set; }

    public Optional<IList<SalesOrderReadinessKind>> Readiness { get; set; }

    public Optional<IList<SalesOrderReadinessStatusKind>> ReadinessStatuses { get; set; }

    public Optional<IList<int>> RequestorActorIds { get; set; }

    public Optional<string> RequisitionNumberPattern { get; set; }

    public Optional<IList<SalesOrderDispatchState>> SalesOrderDispatchStates { get; set; }

    public Optional<IList<int>> SalesOrderIds { get; set; }

    public Optional<IList<SalesOrderInvoiceState>> SalesOrderInvoiceStates { get; set; }

    public Optional<IList<int>> SalesOrderItemsStateIds { get; set; }

    public Optional<IList<SalesOrderPrebookedPaymentState>> SalesOrderPrebookedPaymentStates { get; set; }

    public Optional<IList<SalesOrderState>> SalesOrderStates { get; set; }

    public Optional<IList<int>> SalesOrderTypeIds { get; set; }

    public Optional<string> SearchPattern { get; set; }

    /// <summary>
    /// Starts as an empty list, so callers can add sort entries without creating one.
    /// </summary>
    public IList<SalesOrderSortInfo> SortInfo { get; set; } = new List<SalesOrderSortInfo>();

    public Optional<Range<DateTimeOffset?>> StartDate { get; set; }

    public Optional<Range<DateTimeOffset?>> StockedAt { get; set; }

    public Optional<BoolFilterOptions> SupportBulkInvoicing { get; set; }

    public Optional<IList<SalesOrderTasksStateKind>> TasksStateKinds { get; set; }

    public Optional<IList<int>> TaskTypesIds { get; set; }

    /// <summary>
    /// Total and TotalWithoutVat use Range of nullable decimal, while the two
    /// TotalAmountWithoutActionCodes filters use DecimalRangeFilter.
    /// </summary>
    public Optional<Range<decimal?>> Total { get; set; }

    public Optional<DecimalRangeFilter> TotalAmountWithoutActionCodes { get; set; }

    public Optional<DecimalRangeFilter> TotalAmountWithoutActionCodesExcludeVat { get; set; }

    public Optional<Range<decimal?>> TotalWithoutVat { get; set; }

    public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
}
