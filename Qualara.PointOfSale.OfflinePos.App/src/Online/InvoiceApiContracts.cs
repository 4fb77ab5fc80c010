/*
 * Immutable record types describe an invoice header, its contact entries and a payment term; the
 * header takes dates, references and notes positionally and every other field through init-only
 * properties.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record InvoiceHeader(
    DateTimeOffset? InvoiceDate,
    DateTimeOffset? DueDate,
    string? CustomerReference,
    string? RequisitionNumber,
    string? PublicNote,
    string? InternalNote)
{
    /// <summary>
    /// These properties are set only in an object initializer or with-expression, so omitted ones
    /// stay false, 0 or null.
    /// </summary>
    public bool IsExemptVat { get; init; }

    public bool IsCostPriceInvoice { get; init; }

    public string? PaymentTerm { get; init; }

    public int OrganizationalUnitId { get; init; }

    public bool DueDateFromTerm { get; init; }

    public string? Subject { get; init; }

    public int? CurrencyId { get; init; }

    public string? Email { get; init; }

    public string? Phone { get; init; }

    public InvoiceContact? ContactPerson { get; init; }

    public InvoiceContact? Requestor { get; init; }

    public InvoiceContact? OtherPayer { get; init; }
}

public sealed record InvoiceContact(int? ActorId, string? Name);

public sealed record InvoicePaymentTerm(
    string Identifier,
    string Name,
    int Days,
    bool IsRunningMonth);
