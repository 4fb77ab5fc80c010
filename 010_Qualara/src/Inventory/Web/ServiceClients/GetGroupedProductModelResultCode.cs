/*
 * Result codes for fetching a grouped product model, numbered from one.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum GetGroupedProductModelResultCode
    {
        Success = 1,

        DifferentProductKind = 2,
    }
}
