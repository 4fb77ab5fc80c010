/*
 * Holds the criteria for querying invoices, each wrapped in Optional: customer, organizational
 * units, states, dates, totals, payment data, products and instances, sales orders, and text
 * patterns.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class InvoicesFilter
{
    public Optional<BoolFilterOptions> BasedOnSubscription { get; set; }
    /// <summary>
    /// Range bounds are nullable, so a range can carry just one end.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
    public Optional<int> CustomerId { get; set; }
    public Optional<IList<InvoiceDeliveredByKind>> DeliveredBy { get; set; }
    public Optional<long> EPayPaymentTransactionId { get; set; }
    /// <summary>
    /// These two are Optional&lt;bool&gt;, so a caller can pass an explicit false as well as true.
    /// </summary>
    public Optional<bool> ExcludePaymentInProcessEqualTotal { get; set; }
    public Optional<bool> ExcludeZeroTotal { get; set; }
    public Optional<BoolFilterOptions> HasBookingError { get; set; }
    /// <summary>
    /// Invoice date and payment due date use NullableDateRangeFilter, not Range.
    /// </summary>
    public Optional<NullableDateRangeFilter> InvoiceDate { get; set; }
    public Optional<BoolFilterOptions> IsPaymentBlocked { get; set; }
    public Optional<Range<int?>> NumericIdentifier { get; set; }
    public Optional<int> OperatorUserId { get; set; }
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }
    public Optional<int> OriginalInvoiceId { get; set; }
    /// <summary>
    /// Captured-by kinds and payment states use read-only lists, while the other multi-value
    /// criteria use IList.
    /// </summary>
    public Optional<IReadOnlyList<InvoicePaymentCapturedBy>> PaymentCapturedByKind { get; set; }
    public Optional<NullableDateRangeFilter> PaymentDueDate { get; set; }
    public Optional<IList<long>> PaymentIdentifiers { get; set; }
    public Optional<IReadOnlyList<InvoicePaymentStateKind>> PaymentStates { get; set; }
    public Optional<IList<int>> ProductIds { get; set; }
    public Optional<IList<int>> ProductInstanceIds { get; set; }
    /// <summary>
    /// Free-text criteria here are plain strings: instance pattern, requisition number, order
    /// identifier and search pattern.
    /// </summary>
    public Optional<string> ProductInstancePattern { get; set; }
    public Optional<Range<decimal?>> RemainingFilter { get; set; }
    public Optional<string> RequisitionNumber { get; set; }
    public Optional<int> SalesOrderId { get; set; }
    public Optional<string> SalesOrderIdentifier { get; set; }
    public Optional<int> SalesOrderItemId { get; set; }
    public Optional<string> SearchPattern { get; set; }
    public Optional<IList<InvoiceState>> StatesToInclude { get; set; }
    public Optional<Range<decimal?>> Total { get; set; }
    /// <summary>
    /// The three amount variants use DecimalRangeFilter, whereas Total and RemainingFilter use
    /// Range&lt;decimal?&gt;.
    /// </summary>
    public Optional<DecimalRangeFilter> TotalAmountExcludeVat { get; set; }
    public Optional<DecimalRangeFilter> TotalAmountWithoutActionCodes { get; set; }
    public Optional<DecimalRangeFilter> TotalAmountWithoutActionCodesExcludeVat { get; set; }
    public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
}
