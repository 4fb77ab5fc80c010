namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// One customer as the offline store holds them.
/// </summary>
public sealed record CustomerInfo
{
    /// <summary>The server's customer number; null until the customer has been numbered.</summary>
    public int? Id { get; init; }

    /// <summary>
    /// Identifier minted when the record is created on the device. Null for a customer that did
    /// not originate here.
    /// </summary>
    public Guid? LocalId { get; init; }

    /// <summary>
    /// Empty is allowed, since a draft found by customer number alone carries no name.
    /// </summary>
    public required string Name { get; init; }

    public required int Kind { get; init; }

    public string? Phone { get; init; }

    public string? Email { get; init; }

    public string? Address { get; init; }

    public string? PostalCode { get; init; }

    public string? City { get; init; }

    /// <summary>
    /// Null when the store does not carry one.
    /// </summary>
    public string? DebtorCategory { get; init; }

    /// <summary>
    /// Digits only when it comes from a draft, with any DK prefix stripped.
    /// </summary>
    public string? Cvr { get; init; }

    public bool UseCostPrices { get; init; }

    /// <summary>Null when the store does not carry one; negative is an overpayment.</summary>
    public decimal? Balance { get; init; }

    /// <summary>Null until a sale has been taken for this customer.</summary>
    public DateTimeOffset? LastSale { get; init; }

    /// <summary>Null when the store carries no loyalty points for this customer.</summary>
    public int? LoyaltyPoints { get; init; }

    /// <summary>Null when the store does not carry one.</summary>
    public int? ClubGroupId { get; init; }

    /// <summary>Whether the customer consents to being marketed to.</summary>
    public bool IsConsentReceived { get; init; }

    /// <summary>True when the record was created on this device.</summary>
    public bool IsCreatedOnDevice => LocalId is not null;
}
