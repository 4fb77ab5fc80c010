/*
 * Holds one location's stock count, stock value and FIFO value; its unit, variant and instance ids
 * and serial number may be null.
 */
namespace Qualara.SyncTool.Ai.StockValue;

public sealed record StockLocationBreakdown(
    string Location,
    int? OrganizationalUnitId,
    int? ProductVariantId,
    int? ProductInstanceId,
    string? SerialNumber,
    decimal StockCount,
    decimal StockValue,
    decimal FifoStockValue,
    decimal Diff
);
