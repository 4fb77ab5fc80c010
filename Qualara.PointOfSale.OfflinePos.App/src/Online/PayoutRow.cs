using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>One payout out of the till, for the overview.</summary>
public sealed record PayoutRow(
    int Id,
    DateTimeOffset CreatedAt,
    string CashRegister,
    string Operator,
    string Description,
    int? ContraAccount,
    string PaymentOption,
    decimal Amount);
