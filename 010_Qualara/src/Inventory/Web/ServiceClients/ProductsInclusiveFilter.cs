/*
 * Picks products by category ids, product ids or search tag ids, with each list wrapped in
 * Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductsInclusiveFilter
{
    public Optional<IList<int>> CategoryIds { get; set; }

    public Optional<IList<int>> ProductIds { get; set; }

    public Optional<IList<int>> SearchTagIds { get; set; }
}
