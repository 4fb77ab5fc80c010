/*
 * Summarises a sale item: product id and identifier, optional barcode, optional instance and
 * variant ids, display name, customer flag, quantity, price and amount.
 * SaleItemUpdatedMessagePayload carries it.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleItemInfo {
    public decimal Amount { get; set; }
    public string? Barcode { get; set; }
    public string DisplayName { get; set; }
    public int? InstanceId { get; set; }
    public bool IsCustomerNeeded { get; set; }
    public decimal Price { get; set; }
    public int ProductId { get; set; }
    public string ProductIdentifier { get; set; }
    public decimal Quantity { get; set; }
    public int? VariantId { get; set; }

    public SaleItemInfo() { }
}
