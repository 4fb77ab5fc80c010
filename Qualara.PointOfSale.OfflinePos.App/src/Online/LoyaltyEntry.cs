namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One line of the loyalty-point ledger
/// </summary>
public sealed record LoyaltyEntry(DateTimeOffset Date, int Points, string What);
