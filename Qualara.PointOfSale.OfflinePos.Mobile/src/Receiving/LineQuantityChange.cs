/*
 * Immutable record pairing an item's id and name with quantities.
 */
namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

/// <summary>
/// FromQuantity may be null, while Quantity always holds a value.
/// </summary>
public sealed record LineQuantityChange(
    int ItemId,
    string Name,
    decimal? FromQuantity,
    decimal Quantity);
