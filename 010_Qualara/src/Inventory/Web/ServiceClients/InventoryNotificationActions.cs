/*
 * Two classes of notification strings, one for entity types and one for action types, with two
 * members each; every value starts with "Inventory." followed by the member name.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventoryNotificationActionEntityTypes
{
    public const string BlockedCostPriceAdjustment = "Inventory.BlockedCostPriceAdjustment";
    public const string CommunicationWorkflowMessage = "Inventory.CommunicationWorkflowMessage";
}

public static class InventoryNotificationActionTypes
{
    public const string CommunicationWorkflowMessageNeedsApproval = "Inventory.CommunicationWorkflowMessageNeedsApproval";
    public const string CostPriceAdjustmentsAreBlocked = "Inventory.CostPriceAdjustmentsAreBlocked";
}
