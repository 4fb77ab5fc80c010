/*
 * Filter for stock items by product id, with an optional variant id.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscountStockItemFilterModel
{
    public int ProductId { get; set; }
    public Optional<int> VariantId { get; set; }
}
