/*
 * Kinds of inventory data, numbered 1 to 8 by position, and then from an explicit 10 up to
 * ProductVariantInventoryEntry = 22. No member has the value 9.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InventoryDataExistenceKind
{
    ActorClaim = 1,
    ActorProductInstance,
    CustomerInventoryEntry,
    SupplierInventoryEntry,
    ProductAttachment,
    ProductInstanceAttachment,
    ProductInstanceInventoryEntry,
    ProductInventoryEntry,

    /// <summary>
    /// The explicit 10 fixes the second block, so a member added at the end of the first block
    /// would take 9 without moving any later value, while one inserted here shifts everything below
    /// it.
    /// </summary>
    ProductProductInstance = 10,
    ProductStockEntryCostPriceAdjustment,
    ProductClaim,
    ReferencedProduct,
    ProductInstanceRental,
    ProductInstanceCommunicationWorkflowMessage,
    ProductInstanceCostRecord,
    ProductInstanceHistoricRecord,
    MergeOperations,
    ProductStockSummaryItems,
    ProductAvailabilityItems,
    ProductInstanceRelatedProducts,
    ProductVariantInventoryEntry
}
