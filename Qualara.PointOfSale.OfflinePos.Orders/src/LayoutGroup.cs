namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>A caption and the layout cells under it; no caption for the cells no caption holds.</summary>
public sealed record LayoutGroup(string? Caption, IReadOnlyList<LayoutCell> Cells);
