namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Lightweight customer projection holding only id, name and contact details.
/// </summary>
public sealed record CustomerRow(
    int    Id,
    string Name,
    string Phone,
    string Email,
    string Address);
