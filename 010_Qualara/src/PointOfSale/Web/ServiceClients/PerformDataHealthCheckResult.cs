/*
 * Carries the outcome of one health check run: the check itself, its result items, the time it
 * ran, its scope and a total item count.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PerformDataHealthCheckResult
{
    public DataHealthCheck HealthCheck { get; set; } = null!;
    public IList<DataHealthCheckResultItem> Items { get; set; }
    public DateTimeOffset PerformedAt { get; set; }
    public DataHealthCheckScope Scope { get; set; }
    public int TotalItemsCount { get; set; }

    public PerformDataHealthCheckResult()
    {
        // Items starts as an empty list, not null.
        Items = new List<DataHealthCheckResultItem>();
    }
}
