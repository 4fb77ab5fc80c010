namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// A recorded sale after it has been converted: its kind and the number it was given.
/// </summary>
public sealed record ConvertedSale(string Kind, long Number);
