/*
 * Holds navigation access permission keys, each a lowercase dotted string starting with
 * "navigation.access.", plus entity metadata: an entity id of 1, and the system name
 * "inventory.navigation", which the entity type and the permission category share. All are const,
 * so callers embed the literals and need rebuilding when a value changes.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventoryNavigationSecurityConstants
{
    /// <summary>
    /// Each value spells the member name in dotted lowercase, minus any Permission suffix; members
    /// without that suffix, such as AccessBlockedCostPriceAdjustments, follow the same pattern.
    /// </summary>
    public const string AccessAllStockEntriesPermission = "navigation.access.all.stock.entries";
    public const string AccessBlockedCostPriceAdjustments = "navigation.access.blocked.cost.price.adjustments";
    public const string AccessCommunicationWorkflowsPermission = "navigation.access.communication.workflows";
    public const string AccessCommunicationWorkflowTypesPermission = "navigation.access.communication.workflow.types";
    public const string AccessCostPriceAdjustmentRequisitions = "navigation.access.cost.price.adjustment.requisitions";
    /// <summary>
    /// EBike is split into two words in the value, giving e.bike.connect.connections.
    /// </summary>
    public const string AccessEBikeConnectConnections = "navigation.access.e.bike.connect.connections";
    public const string AccessInventoryCategoriesPermission = "navigation.access.inventory.categories";
    public const string AccessInventoryDocumentTypesPermission = "navigation.access.inventory.document.types";
    public const string AccessInventoryProductInstancesPermission = "navigation.access.inventory.product.instances";
    public const string AccessInventoryProductsPermission = "navigation.access.inventory.products";
    public const string AccessLabelDraftsPermission = "navigation.access.label.drafts";
    public const string AccessProductInstanceInstalmentPlansPermission = "navigation.access.product.instance.instalment.plans";
    public const string AccessProductLocationsPermission = "navigation.access.product.locations";
    public const string AccessProductRelationTypes = "navigation.access.product.relation.types";
    public const string AccessProductSupplementSets = "navigation.access.product.supplement.sets";
    public const string AccessSalesPriceTypesPermission = "navigation.access.sales.price.types";
    public const string AccessSearchTagsPermission = "navigation.access.search.tags";
    public const string AccessSearchTagTypesPermission = "navigation.access.search.tag.types";
    public const string AccessShadowInventoryPermission = "navigation.access.shadow.inventory";
    public const string AccessStockAppendixesWithReservations = "navigation.access.stock.appendixes.with.reservations";
    public const string AccessStockDraftsPermission = "navigation.access.stock.drafts";
    public const string AccessStockMetadataRecordsPermission = "navigation.access.stock.metadata.records";
    public const string AccessStockSetupPermission = "navigation.access.stock.setup";
    public const string AccessStockTransferPermission = "navigation.access.stock.transfer";
    public const int EntityId = 1;
    /// <summary>
    /// EntityTypeSystemName and PermissionTypeCategorySystemName hold the same string, so renaming
    /// only one of them makes the two differ.
    /// </summary>
    public const string EntityTypeSystemName = "inventory.navigation";
    public const string PermissionTypeCategorySystemName = "inventory.navigation";
}
