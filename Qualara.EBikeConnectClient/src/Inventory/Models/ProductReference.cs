/*
 * Names one product by its number. Create builds one in a single call, for example for the product
 * list of a query.
 */
namespace Qualara.EBikeConnectClient.Inventory.Models;

public class ProductReference
{
    public required string ProductNumber { get; set; }

    public static ProductReference Create(string productNumber) => new()
    {
        ProductNumber = productNumber
    };
}
