/*
 * Immutable record for an item added to an order, with optional variant and shown price.
 */
namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders
{
    public sealed record AddItemChange(
        int OrderId,
        Guid Uuid,
        int ProductId,
        int? VariantId,
        string Name,
        decimal Quantity,
        decimal? ShownPrice);
}
