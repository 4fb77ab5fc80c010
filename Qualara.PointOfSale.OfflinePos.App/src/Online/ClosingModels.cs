/*
 * Immutable records describe closing payment lines and cash types with a value and coin flag.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record ClosingPaymentLine(string SystemName, string Name, decimal Expected)
{
    public decimal? Counted { get; init; }
    /// <summary>
    /// An uncounted line counts as zero, so Expected 10.005 gives -10.005, which rounds away from
    /// zero to -10.01.
    /// </summary>
    public decimal Difference => Math.Round((Counted ?? 0m) - Expected, 2, MidpointRounding.AwayFromZero);
}

public sealed record ClosingCashType(int Id, string Name, decimal Value, bool IsCoin);
