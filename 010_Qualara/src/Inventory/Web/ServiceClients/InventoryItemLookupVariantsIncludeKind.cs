/*
 * Exclude, Include and IncludeAndExcludeOwners are explicit 1 to 3; a default 0 matches none of
 * them.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InventoryItemLookupVariantsIncludeKind
{
    Exclude = 1,
    Include = 2,
    IncludeAndExcludeOwners = 3
}
