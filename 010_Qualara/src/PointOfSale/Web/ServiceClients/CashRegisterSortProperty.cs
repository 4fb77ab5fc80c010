/*
 * Sort fields for cash register lists, valued 1 to 4.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CashRegisterSortProperty
{
    Id = 1,
    DisplayName = 2,
    OrganizationalUnitId = 3,
    IsEnabled = 4,
}
