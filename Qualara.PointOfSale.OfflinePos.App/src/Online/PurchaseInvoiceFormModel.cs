using Qualara.Financial.Web.ServiceClients;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>The supplier invoice's head: who sent it, when it came in and when it is due,
/// what the charges come to, in which currency and at which rate, and how it is paid.</summary>
public sealed record PurchaseInvoiceHead
{
    public PurchaseInvoiceHead(int? SupplierId, string? SupplierReference, DateTimeOffset? InvoiceDate, DateTimeOffset? PaymentDate)
    {
        this.SupplierId = SupplierId;
        this.SupplierReference = SupplierReference;
        this.InvoiceDate = InvoiceDate;
        this.PaymentDate = PaymentDate;
        // A new head always starts as a draft, fully editable; set Access through an initializer
        // to narrow it.
        Access = PurchaseInvoiceHeadAccess.Draft;
    }

    public int? SupplierId { get; init; }

    /// <summary>The supplier's own reference.</summary>
    public string? SupplierReference { get; init; }

    /// <summary>When the invoice came in.</summary>
    public DateTimeOffset? InvoiceDate { get; init; }

    /// <summary>When the supplier wants to be paid.</summary>
    public DateTimeOffset? PaymentDate { get; init; }

    /// <summary>
    /// Defaults to zero when not set; the constructor does not take it.
    /// </summary>
    public decimal ExpectedTotal { get; init; }

    public int? CurrencyId { get; init; }
    public string? CurrencyCode { get; init; }

    /// <summary>
    /// Null while a currency still waits for its rate; see WaitsForRate.
    /// </summary>
    public decimal? CurrencyRate { get; init; }

    /// <summary>A currency is set but its rate is not yet.</summary>
    public bool WaitsForRate =>
        CurrencyId is not null && CurrencyRate is null;

    /// <summary>
    /// The constructor never sets this, so it is null unless an initializer gives it.
    /// </summary>
    public IReadOnlyList<PurchaseCharge> Charges { get; init; }

    public BankPaymentKind PaymentKind { get; init; }

    public string? BankRegistrationNumber { get; init; }
    public string? BankAccountNumber { get; init; }
    public string? Iban { get; init; }
    public string? Bic { get; init; }

    public int? FikCode { get; init; }
    public string? FikPaymentId { get; init; }
    public string? FikCreditorNumber { get; init; }

    /// <summary>Which parts of the head may be edited.</summary>
    public PurchaseInvoiceHeadAccess Access { get; init; }

    /// <summary>Whether the other head carries the same payment kind and bank details.</summary>
    public bool SamePayment(PurchaseInvoiceHead other) =>
        (PaymentKind, BankRegistrationNumber, BankAccountNumber, Iban, Bic, FikCode, FikPaymentId, FikCreditorNumber)
        == (other.PaymentKind, other.BankRegistrationNumber, other.BankAccountNumber, other.Iban, other.Bic, other.FikCode, other.FikPaymentId, other.FikCreditorNumber);

    /// <summary>
    /// Yields only the four constructor values; currency, charges, payment details and Access are
    /// left out.
    /// </summary>
    public void Deconstruct(out int? SupplierId, out string? SupplierReference, out DateTimeOffset? InvoiceDate, out DateTimeOffset? PaymentDate)
    {
        SupplierId = this.SupplierId;
        SupplierReference = this.SupplierReference;
        InvoiceDate = this.InvoiceDate;
        PaymentDate = this.PaymentDate;
    }
}

public sealed record PurchaseInvoiceHeadAccess
{
    /// <summary>Everything may be edited.</summary>
    public static readonly PurchaseInvoiceHeadAccess Draft = new(Details: true, ExpectedTotal: true, Payment: true);

    /// <summary>Nothing may be edited.</summary>
    public static readonly PurchaseInvoiceHeadAccess None = new(Details: false, ExpectedTotal: false, Payment: false);

    /// <summary>
    /// Record equality compares the three flags, so a new instance from For equals Draft or None
    /// when the flags match.
    /// </summary>
    public PurchaseInvoiceHeadAccess(bool Details, bool ExpectedTotal, bool Payment)
    {
        this.Details = Details;
        this.ExpectedTotal = ExpectedTotal;
        this.Payment = Payment;
    }

    /// <summary>Supplier, supplier reference, invoice date.</summary>
    public bool Details { get; init; }

    /// <summary>
    /// Whether the expected total may be edited.
    /// </summary>
    public bool ExpectedTotal { get; init; }

    /// <summary>The choice of how the invoice is paid.</summary>
    public bool Payment { get; init; }

    /// <summary>Anything may be edited at all.</summary>
    public bool Any =>
        Details || ExpectedTotal || Payment;

    /// <summary>What may be edited for an invoice in the given state.</summary>
    public static PurchaseInvoiceHeadAccess For(PurchaseInvoiceState state, bool hasOutgoingPayment) =>
        state switch
        {
            PurchaseInvoiceState.Incoming => Draft,
            PurchaseInvoiceState.Draft => Draft,
            PurchaseInvoiceState.Processed => new(Details: false, ExpectedTotal: true, Payment: true),
            PurchaseInvoiceState.Paid => new(Details: false, ExpectedTotal: false, Payment: !hasOutgoingPayment),
            PurchaseInvoiceState.Booked => new(Details: false, ExpectedTotal: false, Payment: !hasOutgoingPayment),
            PurchaseInvoiceState.BookingInProgress => None,
            PurchaseInvoiceState.PaymentInProgress => None,
            PurchaseInvoiceState.Discarded => None,
            _ => throw ExhaustiveMatch.Failed(state)
        };

    /// <summary>
    /// Deconstructs in the same order as the constructor takes the flags.
    /// </summary>
    public void Deconstruct(out bool Details, out bool ExpectedTotal, out bool Payment)
    {
        Details = this.Details;
        ExpectedTotal = this.ExpectedTotal;
        Payment = this.Payment;
    }
}
