namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// The note and internal note a clerk can type for the current sale.
/// </summary>
public sealed record SaleNotes(string Note, string InternalNote);
