/*
 * Dashboard sort fields numbered 1 to 4. Zero names no field.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum UiDashboardSortProperty
{
    SystemName = 1,
    DisplayName = 2,
    CreatedAt = 3,
    UpdatedAt = 4
}
