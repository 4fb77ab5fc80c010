using Qualara.Actors.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Customer data shown in the POS tab's "Customer and address" card.
/// <para>
/// <see cref="Fields"/> and <see cref="PhoneKind"/> tell the Customer block
/// which rows to show, so it does not have to branch on
/// <see cref="IsCompany"/>.
/// </para>
/// </summary>
public sealed record CustomerCardData(
    int Id,
    bool IsCompany,
    string FirstName,
    string LastName,
    string CompanyName,
    string Phone,
    string Email,
    string Address,
    string PostalCode,
    string City,
    bool IsConsentReceived)
{
    /// <summary>
    /// Display name derived from <see cref="IsCompany"/>: the company name for
    /// companies, otherwise the trimmed first and last name.
    /// </summary>
    public string Name => IsCompany ? CompanyName : $"{FirstName} {LastName}".Trim();

    /// <summary>
    /// The customer's preferred way of being contacted.
    /// </summary>
    public PreferredCommunicationKind PreferredContact { get; init; }

    /// <summary>VAT number for companies.</summary>
    public string Cvr { get; init; }

    /// <summary>Free-form customer reference.</summary>
    public string Reference { get; init; }

    /// <summary>
    /// Row layout of the Customer block.
    /// </summary>
    public required IReadOnlyList<CustomerField> Fields { get; init; }

    /// <summary>
    /// Kind of the customer's preferred phone, if any.
    /// </summary>
    public PhoneKind? PhoneKind { get; init; }

    /// <summary>
    /// Other phone rows of the customer.
    /// </summary>
    public required IReadOnlyList<ContactPhone> OtherPhones { get; init; }

    /// <summary>
    /// Default address-type id. <c>null</c> when none is set.
    /// </summary>
    public int? AddressTypeId { get; init; }

    /// <summary>Other addresses of the customer.</summary>
    public required IReadOnlyList<ContactAddress> OtherAddresses { get; init; }

    /// <summary>
    /// Address types offered by the Type dropdown.
    /// </summary>
    public required IReadOnlyList<AddressTypeOption> AddressTypes { get; init; }

    /// <summary>Other email rows of the customer.</summary>
    public required IReadOnlyList<ContactEmail> OtherEmails { get; init; }
}

/// <summary>
/// One phone row.
/// </summary>
public sealed record ContactPhone(int Id, string Number, PhoneKind Kind);

/// <summary>
/// One email row.
/// </summary>
public sealed record ContactEmail(int Id, string Address, bool IsInvoice);

/// <summary>
/// One address row.
/// </summary>
public sealed record ContactAddress(int Id, int TypeId, string Line1, string PostalCode, string City);
