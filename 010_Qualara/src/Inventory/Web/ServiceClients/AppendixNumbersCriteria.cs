/*
 * Selects appendices through a read-only list of appendix numbers.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AppendixNumbersCriteria
{
    public IReadOnlyList<int> AppendixNumbers { get; set; }
}
