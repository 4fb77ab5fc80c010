/*
 * Holds records for sales-order captions, order claim rows and candidates for matching a claim to
 * a purchase invoice item. The claim row works out its localized state and booking labels, and
 * whether it can be matched, unmatched, closed, reopened or marked handled, from its deleted,
 * open, matched and booking-state fields.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record OrderCaptions(string Singular, string Plural)
{
    public static readonly OrderCaptions Default = new("Salgsordre", "Salgsordrer");
}

public sealed record OrderClaimRow(int Id, int SalesOrderId, DateTimeOffset CreatedAt, string Item, decimal Quantity,
    bool IsOpen, bool IsDeleted, Financial.Web.ServiceClients.SalesOrderClaimBookingState? BookingState,
    string PurchaseInvoice, bool IsMatched, DateTimeOffset? ClosedAt)
{
    public string? SalesOrder { get; init; }
    public string? Customer { get; init; }

    public int SalesOrderItemId { get; init; }

    /// <summary>
    /// For an open row that is not deleted, exactly one of CanMatch and CanUnmatch is true, and
    /// IsMatched decides which.
    /// </summary>
    public bool CanMatch => !IsDeleted && IsOpen && !IsMatched;
    public bool CanUnmatch => !IsDeleted && IsOpen && IsMatched;
    public int? PurchaseInvoiceItemId { get; init; }
    public int? PurchaseInvoiceId { get; init; }

    public int? SupplierId { get; init; }
    public string? Supplier { get; init; }
    /// <summary>
    /// Deleted takes precedence over closed, so a row that is both deleted and closed shows the
    /// deleted label.
    /// </summary>
    public string StateName => IsDeleted ? Store.Localization.Texts.L("Slettet") :
        !IsOpen ? Store.Localization.Texts.L("Lukket") : Store.Localization.Texts.L("Åben");

    /// <summary>
    /// A null booking state gives null. An enum value outside the three named states, such as a
    /// cast integer, throws instead of returning a label.
    /// </summary>
    public string? BookingName => BookingState switch
    {
        Financial.Web.ServiceClients.SalesOrderClaimBookingState.HandledByBooking => Store.Localization.Texts.L("Håndteret ved bogføring"),
        Financial.Web.ServiceClients.SalesOrderClaimBookingState.CorrectionNeeded => Store.Localization.Texts.L("Kræver manuel rettelse"),
        Financial.Web.ServiceClients.SalesOrderClaimBookingState.HandledManually => Store.Localization.Texts.L("Håndteret manuelt"),
        null => null,
        _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(BookingState)
    };

    public bool CanClose => !IsDeleted && IsOpen;
    /// <summary>
    /// States handled by booking or handled manually block reopening. Only a closed row whose
    /// booking state is null or needs correction can reopen.
    /// </summary>
    public bool CanReopen => !IsDeleted && !IsOpen && (BookingState is null or Financial.Web.ServiceClients.SalesOrderClaimBookingState.CorrectionNeeded);
    /// <summary>
    /// This does not check IsOpen, so it can be true for both open and closed rows.
    /// </summary>
    public bool CanMarkHandledManually => !IsDeleted && BookingState == Financial.Web.ServiceClients.SalesOrderClaimBookingState.CorrectionNeeded;
}

public sealed record ClaimMatchCandidate(int PurchaseInvoiceItemId, string Invoice, string Name, decimal Left, decimal Quantity, bool NeedsSplit)
{
    public int SalesOrderItemId { get; init; }

    public int? ClaimActionCodeId { get; init; }
}
