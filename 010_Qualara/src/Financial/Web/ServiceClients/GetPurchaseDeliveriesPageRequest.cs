/*
 * Paged query for purchase deliveries. Offset, Count and PropertiesToLoad are required. Optional
 * filters cover dates, ids, states, invoice states, numeric identifier range, operator, payer,
 * products, purchase order, text patterns and total range.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseDeliveriesPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
    /// <summary>
    /// Uses NullableDateRangeFilter, unlike the Range&lt;DateTimeOffset?&gt; type used by CreatedAt
    /// and UpdatedAt.
    /// </summary>
    public Optional<NullableDateRangeFilter> DeliveryDate { get; set; }
    public Optional<IList<int>> ExcludeIds { get; set; }
    public Optional<IList<PurchaseDeliveryState>> ExcludeStates { get; set; }
    public Optional<bool> ExcludeZeroTotal { get; set; }
    /// <summary>
    /// Nullable and not required, so leaving it unset keeps it null rather than false.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }
    public Optional<IList<PurchaseDeliveryInvoiceState>> InvoiceStates { get; set; }
    public Optional<Range<int?>> NumericIdentifier { get; set; }
    public required int Offset { get; set; }
    public Optional<int> OperatorUserId { get; set; }
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }
    public Optional<int> OtherPayerActorId { get; set; }
    public Optional<IList<int>> ProductIds { get; set; }
    public Optional<IList<int>> ProductInstanceIds { get; set; }
    /// <summary>
    /// Required even in a page query, so each caller must state which properties to load.
    /// </summary>
    public required PurchaseDeliveryProperties PropertiesToLoad { get; set; }
    public Optional<int> PurchaseOrderId { get; set; }
    public Optional<string?> PurchaseOrderIdentifier { get; set; }
    public Optional<string?> SearchPattern { get; set; }
    /// <summary>
    /// Defaults to an empty list, so a request without sorting needs no assignment.
    /// </summary>
    public IList<PurchaseDeliverySortInfo> SortInfo { get; set; } = [];
    public Optional<IList<PurchaseDeliveryState>> States { get; set; }
    public Optional<string?> SubjectPattern { get; set; }
    public Optional<int> SupplierActorId { get; set; }
    public Optional<string?> SupplierReferencePattern { get; set; }
    public Optional<Range<decimal?>> Total { get; set; }
    public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
}
