/*
 * Holds one invoice row as an immutable value: the positional parameters must be given to the
 * constructor, while the init-only properties below are optional and are set through an object
 * initializer.
 */
using System;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Being a record, two items are equal only when every positional and init-only property matches,
/// and with-expressions produce changed copies.
/// </summary>
public sealed record InvoiceListItem(
    int Id,
    string Identifier,
    int? CustomerId,
    string CustomerName,
    DateTimeOffset? InvoiceDate,
    DateTimeOffset? DueDate,
    decimal Total,
    decimal TotalExVat,
    decimal Remaining,
    Qualara.Financial.Web.ServiceClients.InvoiceState State,
    string StateName,
    string Subject,
    string CustomerReference,
    bool IsCreditNote,
    decimal PaymentInProgress)
{
    /// <summary>
    /// Nullable properties stay null and bool flags stay false unless an initializer sets them.
    /// </summary>
    public int? OrganizationalUnitId { get; init; }
    public string? ProductInstance { get; init; }
    public DateTimeOffset? CreatedAt { get; init; }
    public int? OperatorUserId { get; init; }
    public string? DeliveredBy { get; init; }
    public bool IsPaymentBlocked { get; init; }
    public string? BookingError { get; init; }
    public int? AppendixNumber { get; init; }
    public string? SalesOrders { get; init; }
    public bool IsBasedOnSubscription { get; init; }
    public string? EPayState { get; init; }
    public string? EPayCapturedBy { get; init; }
    public long? EPayTransactionId { get; init; }
    public bool IsAccountingBookingFailed { get; init; }
}
