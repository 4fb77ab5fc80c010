/*
 * Result codes for an inventory item's supplements: success, supplements not used, or not defined
 * for the product, its category or its variant.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum GetSupplementsForInventoryItemResultCode
    {
        Success = 1,

        SupplementsNotUsed = 2,

        SupplementsNotDefinedForProduct = 3,

        SupplementsNotDefinedForProductCategory = 4,

        SupplementsNotDefinedForProductVariant = 5,
    }
}
