/*
 * Properties by which connection pages can be sorted, numbered from one.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum EBikeConnectConnectionSortProperty
    {
        StockOrganizationalUnitId = 1,

        CreatedAt = 2,

        UpdatedAt = 3,
    }
}
