/*
 * Filters products by availability and by phased-out availability, and either option may be left
 * null.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductStockAvailabilityFilter
{
    public BoolFilterOptions? AvailableOptions { get; set; }

    public BoolFilterOptions? PhasedOutAvailableOptions { get; set; }
}
