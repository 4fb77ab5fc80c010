/*
 * Identifies an appendix by its number within a context organizational unit.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AppendixNumberReference
{
    public int ContextOrganizationalUnitId { get; set; }
    public int Number { get; set; }
}
