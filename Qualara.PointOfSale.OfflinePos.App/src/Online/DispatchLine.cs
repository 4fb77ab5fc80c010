namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Én vare på en afsendelse og den rest der mangler. <see cref="MissingInstance"/>
/// er sand, når der mangler et valgt eksemplar til varen.
/// </summary>
public sealed record DispatchLine(
    int ItemId,
    string Name,
    decimal Remaining,
    bool MissingInstance);
