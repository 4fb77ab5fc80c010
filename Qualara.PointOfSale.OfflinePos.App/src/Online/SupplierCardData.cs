using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Represents a supplier used by the card view.
/// </summary>
public sealed record SupplierCardData(
    int Id,
    string Name,
    string Cvr,
    string Phone,
    string Email,
    string Address,
    string PostalCode,
    string City,
    string BankName,
    string BankRegistrationNumber,
    string BankAccountNumber,
    string Iban,
    string Bic,
    string FikCreditorNumber);
