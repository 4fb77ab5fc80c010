/*
 * Health check scopes; values start at 2, and neither 0 nor 1 is named.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum DataHealthCheckScopeKind
{
    AccountingMetadata = 2,
    StockMetadata = 3,
}
