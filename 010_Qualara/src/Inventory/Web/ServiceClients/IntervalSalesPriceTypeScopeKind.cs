/*
 * Global is 1 and StockOrganizationalUnits is implicitly 2; 0 names neither scope.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum IntervalSalesPriceTypeScopeKind
{
    Global = 1,
    StockOrganizationalUnits
}
