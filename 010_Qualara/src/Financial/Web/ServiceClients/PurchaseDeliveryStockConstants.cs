namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Constants for purchase delivery stock operation
/// </summary>
public static class PurchaseDeliveryStockConstants
{
    /// <summary>
    /// Purchase delivery list UI tag system name
    /// </summary>
    public const string PurchaseDeliveryListTagSystemName = "Financial.PurchaseDeliveryList";

    /// <summary>
    /// Purchase delivery edit UI tag system name
    /// </summary>
    public const string PurchaseDeliveryEditTagSystemName = "Financial.PurchaseDeliveryEdit";
}
