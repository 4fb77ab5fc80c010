namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>One row of an availability grid: its cells, in column order.</summary>
internal sealed class Row<T>(params T[] cells) : List<T>(cells);
