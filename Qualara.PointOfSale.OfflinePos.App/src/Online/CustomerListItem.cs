using Qualara.Actors.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Subset of ICollection&lt;ActorListResponse> properties needed by the new POS.
/// Optional directly from server.
/// </summary>
/// <param name="Id">Identifies the Customer in the Customer Store</param>
/// <param name="Balance">Positive means the customer has a debt towards us</param>
/// <param name="CreatedAt">First seen, null when <see cref="IsOnDevice"/> is false</param>
public sealed record CustomerListItem(
    int Id, string Name, string Number,
    string Phone, string Email, string Address, string PostalCode, string City, string Cvr,
    string DebtorCategory, decimal? Balance, int? LoyaltyPoints,
    bool IsCompany, DateTimeOffset? CreatedAt)
{
    /// Soft id assigned by Sapera when the customer is stored locally in sqlite.
    public Guid? LocalId { get; init; }

    /// Optionals
    public ActorEnabledState? EnabledState { get; init; }
    /// The computed customer state for style and rendering
    public CustomerState State { get; init; } = CustomerState.Active;
    /// <summary>
    /// These optional properties are left at their defaults unless set with an initializer.
    /// </summary>
    public DateTimeOffset? LatestEntryDate { get; init; }
    public DateTimeOffset? LatestStockEntryDate { get; init; }
    public ActorCurrentReminderKind? ReminderKind { get; init; }
    public DateTimeOffset? NextReminderDate { get; init; }
    public bool HasActiveSubscription { get; init; }
    public bool HasActiveRentalContract { get; init; }
    public int? CreatedBy { get; init; }
    public DateTimeOffset? UpdatedAt { get; init; }
    public int? UpdatedBy { get; init; }


    /// <summary>
    /// A local id is only present for customers stored in the device's sqlite store, so this also
    /// decides whether CreatedAt is expected.
    /// </summary>
    public bool IsOnDevice => LocalId != null;
}
