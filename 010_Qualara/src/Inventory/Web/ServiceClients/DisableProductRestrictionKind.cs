/*
 * Restriction kinds tied to disabling a product, numbered from one.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum DisableProductRestrictionKind
    {
        StockAvailable = 1,

        NotBookedStockDraftEntries = 2,
    }
}
