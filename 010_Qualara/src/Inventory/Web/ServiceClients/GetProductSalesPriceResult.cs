namespace Qualara.Inventory.Web.ServiceClients;

using System.Text.Json.Serialization;

/// <summary>
/// Represents a result object containing the sales price information for a specific sales price type
/// </summary>
public class GetProductSalesPriceResult
{
    /// <summary>
    /// Gets or sets the result code indicating the outcome of the sales price retrieval operation
    /// </summary>
    public GetProductSalesPriceResultCode Code { get; set; }

    /// <summary>
    /// Sales price value object returned to the caller
    /// </summary>
    public SalesPrice SalesPrice { get; set; }

    /// <summary>
    /// Sales price type identifier of the sales price
    /// </summary>
    public int SalesPriceTypeId { get; set; }
}
