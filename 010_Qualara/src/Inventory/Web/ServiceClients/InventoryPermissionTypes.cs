/*
 * Permission type keys. Most are lowercase dotted forms of their member names, for example
 * MergeProduct becomes "merge.product"; the exceptions carry extra prefixes or mixed case.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventoryPermissionTypes
{
    public const string ChangeInventoryIdentifier = "change.inventory.identifier";
    public const string ChangeManualDiscount = "change.manual.discount";
    public const string ClearAllSalesPricesOfType = "clear.all.sales.prices.of.type";
    public const string CopySalesPriceFromOrganizationalUnit = "copy.sales.price.from.organizational.unit";
    public const string CopySalesPriceToOrganizationalUnit = "copy.sales.price.to.organizational.unit";
    public const string DeleteStockEntries = "delete.stock.entries";
    /// <summary>
    /// The value adds a "stock." prefix that the member name does not show.
    /// </summary>
    public const string DeleteSystemDraftEntry = "stock.delete.system.draft.entry";
    public const string EditProductInstanceFromDifferentStockOrganizationalUnit = "edit.product.instance.from.different.stock.organizational.unit";
    public const string MergeProduct = "merge.product";
    public const string ModifyStockEntry = "modify.stock.entry";
    /// <summary>
    /// The two PermissionTypeProduct members use a "product." prefix, and
    /// PermissionTypeProductCostPrice's value keeps the camel-cased costPriceAccess instead of
    /// dotted words, so copy its spelling exactly.
    /// </summary>
    public const string PermissionTypeProductCostPrice = "product.costPriceAccess";
    public const string PermissionTypeProductEdit = "product.edit";
    public const string RevertBookingOperation = "revert.booking.operation";
    public const string ViewCostPrice = "view.cost.price";
    public const string ViewStockAvailability = "view.stock.availability";
}
