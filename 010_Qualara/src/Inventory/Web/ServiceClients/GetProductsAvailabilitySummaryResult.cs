namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Represents the result of the availability summary operation containing average cost prices and stock values
/// </summary>
public class GetProductsAvailabilitySummaryResult
{
    /// <summary>
    /// Average price of the cost price
    /// </summary>
    public decimal AvgCostPrice { get; set; }

    /// <summary>
    /// Average FIFO price of the cost price
    /// </summary>
    public decimal AvgFifoCostPrice { get; set; }

    /// <summary>
    /// FIFO stock value
    /// </summary>
    public decimal FifoStockValue { get; set; }

    /// <summary>
    /// Stock value
    /// </summary>
    public decimal StockValue { get; set; }
}
