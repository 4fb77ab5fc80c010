/*
 * Snapshot sort fields: creation time or execution time.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum DataHealthCheckSnapshotSortProperty
{
    CreatedAt = 1,
    ExecutedAt = 2,
}
