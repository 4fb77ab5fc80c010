/*
 * Holds two optional ways to pick appendices: explicit appendix numbers or a FilterCriteria.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class AppendixOrFilter
{
    public Optional<AppendixNumbersCriteria> AppendixNumbers { get; set; }
    public Optional<FilterCriteria> Filter { get; set; }
}
