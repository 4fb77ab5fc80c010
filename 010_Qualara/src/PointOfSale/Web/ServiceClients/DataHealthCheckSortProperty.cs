/*
 * Data health check sort fields, valued 1 to 5.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum DataHealthCheckSortProperty
{
    CreatedAt = 1,
    UpdatedAt = 2,
    SystemName = 3,
    DisplayName = 4,
    Description = 5,
}
