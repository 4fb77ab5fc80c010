/*
 * Immutable record of processed, failed and pending counts, with a completion check.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record BookingProgress(int Processed, int Failed, int Pending)
{
    /// <summary>
    /// Only Pending decides completion, so (5, 2, 0) is done despite failures.
    /// </summary>
    public bool IsDone => Pending == 0;
}
