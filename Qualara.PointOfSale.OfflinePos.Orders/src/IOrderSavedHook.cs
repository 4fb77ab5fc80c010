namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Told when a queued order change has been saved in Sapera; <paramref name="created"/> when the
/// order was created by it.
/// </summary>
public interface IOrderSavedHook
{
    Task SavedAsync(OrderEdit order, bool created);
}
