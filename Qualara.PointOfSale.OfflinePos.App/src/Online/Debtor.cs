namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.Core.Contract.Api;
using Microsoft.AspNetCore.Components;

/// <summary>
/// Settings of a customer (debtor): its category / payment term /
/// credit limit / price type / currency / store settings, override modes
/// and ledger accounts, together with the choices offered for each.
/// </summary>
/// <param name="Category">The selected <see cref="DebtorChoice"/> <c>SystemName</c>.</param>
/// <param name="Categories">Debtor categories with the payment term each one defaults to (see <see cref="DebtorChoice.PaymentTermId"/>).</param>
/// <param name="IsCategoryRequired">Whether the debtor category pick is mandatory.</param>
public sealed record DebtorSettings(
    int OrganizationalUnitId,
    string? Category,
    bool InheritPaymentTerm,
    int? PaymentTermId,
    IReadOnlyList<DebtorChoice> Categories,
    IReadOnlyList<PaymentTermChoice> PaymentTerms,
    bool IsCategoryRequired)
{
    /// <summary>
    /// Every Inherit flag defaults to true, so an initializer that leaves it out keeps that setting
    /// inherited, and the value beside it stays null.
    /// </summary>
    public bool InheritCreditLimit { get; init; } = true;

    public decimal? CreditLimit { get; init; }

    public bool InheritPriceType { get; init; } = true;

    public int? PriceTypeId { get; init; }

    public bool InheritCurrency { get; init; } = true;

    public int? CurrencyId { get; init; }

    public bool InheritStore { get; init; } = true;

    public int? StoreId { get; init; }

    /// <summary>
    /// Required members must be set in the object initializer even though the positional
    /// constructor has already run, or the code will not compile.
    /// </summary>
    public required IReadOnlyList<PaymentTermChoice> Stores { get; init; }

    /// <summary>
    /// An initializer that omits these three gets Inherit.
    /// </summary>
    public OverrideMode ReferenceRequired { get; init; } = OverrideMode.Inherit;

    public OverrideMode ContactRequired { get; init; } = OverrideMode.Inherit;

    public OverrideMode RequestorRequired { get; init; } = OverrideMode.Inherit;

    /// <summary>
    /// A flag or account with no key here makes an indexer lookup throw KeyNotFoundException, so
    /// prefer TryGetValue.
    /// </summary>
    public required IReadOnlyDictionary<DebtorFlag, OverrideMode> Flags { get; init; }

    public required IReadOnlyDictionary<DebtorAccount, DebtorAccountChoice> Accounts { get; init; }

    public required IReadOnlyList<PaymentTermChoice> AccountChoices { get; init; }

    public required IReadOnlyList<PaymentTermChoice> PriceTypes { get; init; }

    public required IReadOnlyList<PaymentTermChoice> Currencies { get; init; }
}

/// <summary>
/// A null PaymentTermId means the category suggests no payment term.
/// </summary>
public sealed record DebtorChoice(string SystemName, string Name, int? PaymentTermId);

/// <summary>
/// This Id/Name pair also lists stores, price types, currencies and account choices.
/// </summary>
public sealed record PaymentTermChoice(int Id, string Name);

/// <summary>
/// Per-debtor-account picker state: <paramref name="Inherit"/> takes the next
/// level down, <paramref name="AccountId"/> is the chosen account when not inheriting.
/// </summary>
public sealed record DebtorAccountChoice(bool Inherit, int? AccountId);
