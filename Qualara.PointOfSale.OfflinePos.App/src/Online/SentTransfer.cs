/*
 * Immutable record of one transfer: id, timestamp, draft text, line count, click-and-collect flag.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Positional record, so instances with equal fields compare equal.
/// </summary>
public sealed record SentTransfer(int Id, DateTimeOffset At, string Draft, int Lines, bool IsClickAndCollect);
