/*
 * Result codes for creating an inventory claim, numbered from one.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum CreateInventoryClaimResultCode
    {
        Success = 1,

        ProductVariantMismatch = 2,

        ProductInstanceMismatch = 3,
    }
}
