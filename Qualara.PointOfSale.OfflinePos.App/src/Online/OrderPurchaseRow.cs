namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// A single state row for the purchase wizard, edited by the cashier
/// before the purchases are created.
/// </summary>
public sealed record OrderPurchaseRow(
    int ItemId,
    int ProductId,
    int? VariantId,
    string Name,
    decimal Quantity,
    int? SupplierId,
    string? SupplierName,
    decimal CostPrice)
{
    /// <summary>
    /// Settable so the cashier can change the quantity in the wizard.
    /// </summary>
    public decimal Quantity { get; set; } = Quantity;
}
