/*
 * Warning priority: Low, Normal and High, in rising numeric order.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum DataHealthCheckWarningPriorityKind
{
    Low = 1,
    Normal = 2,
    High = 3,
}
