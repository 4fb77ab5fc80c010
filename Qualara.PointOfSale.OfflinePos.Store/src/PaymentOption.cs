using PaymentOptionType = Qualara.Accounting.Web.ServiceClients.PaymentOptionType;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// The Store-native view of a payment option — a lock-in (NetsCard, Dankort,
/// …) or a foreign 
/// currency (USD, JPY, …). A payment option is settled as either/or:
/// cashless via the lock-in payment type, or cash in the foreign currency.
///
/// Only the fields the POS UI reads are modelled, so the Avalonia layer can
/// render buttons and numpad shortcuts without ever seeing the Refit-generated
/// wire type. A defensive copy of <see cref="PaymentOptionDto"/>, the same
/// pattern as <see cref="CustomerHit"/> and <see cref="VariantHit"/>.
/// </summary>
/// <param name="SystemName">System name, e.g. "NetsCard".</param>
/// <param name="DisplayName">Button caption, e.g. "Net".</param>
/// <param name="Type">Lock-in or foreign currency.</param>
/// <param name="Order">Display order on the payment row.</param>
/// <param name="IsQuickAccess">Fixed quick-access button — disjoint with
/// <paramref name="IsMenuAccess"/>.</param>
public sealed record PaymentOption(
    string SystemName,
    string DisplayName,
    PaymentOptionType Type,
    int Order,
    bool IsQuickAccess)
{
    /// <summary>
    /// Numpad shortcut key, e.g. ":cp3". <c>null</c> for foreign currencies,
    /// which have no numpad key.
    /// </summary>
    public string? Shortcut { get; init; }

    /// <summary>Reachable from the More-options menu.</summary>
    public bool IsMenuAccess { get; init; }

    /// <summary>
    /// The foreign currency this option settles in; <c>null</c> for lock-ins.
    /// </summary>
    public int? ForeignCurrencyId { get; init; }
}
