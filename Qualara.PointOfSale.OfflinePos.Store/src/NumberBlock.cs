namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Tildelt nummerblokk.
/// </summary>
/// <param name="Start">Laveste nummer.</param>
/// <param name="End">Høyeste nummer.</param>
public sealed record NumberBlock(long Start, long End);
