namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

/// <summary>
/// A pair of yes/no caption strings.
/// </summary>
public sealed record YesNoCaptions(string Yes, string No);
