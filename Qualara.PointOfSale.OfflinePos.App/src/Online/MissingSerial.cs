namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Catalog item that should be stocked but has no holding instance at this bank. Surfaced to the
/// web-side supervision list as a "rund maken" entry — there is no instance to update yet, so recovery
/// runs through the full CreateInstance path (serial generation, ST_FIN status of 4, etc.) against
/// the catalog row for that product/variant pair.
/// </summary>
public sealed record MissingSerial(int ItemId, string Name, int ProductId, int? VariantId);
