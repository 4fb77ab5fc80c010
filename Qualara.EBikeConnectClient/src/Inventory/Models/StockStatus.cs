namespace Qualara.EBikeConnectClient.Inventory.Models;

/// <summary>
/// Stock value of an availability line, read by StockStatusConverter.
/// </summary>
public enum StockStatus
{
    Unknown,
    NotInStock,
    InStock
}
