/*
 * Optional overrides of a product category for one organizational unit: automatic cost price
 * update, default sales price type and automatic stock booking.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductCategoryOverridablePropertiesUpdate
    : IModelUpdateContract<ProductCategory>
{
    public Optional<bool> AutoUpdateCostPrice { get; set; }
    public Optional<int?> DefaultSalesPriceTypeId { get; set; }
    public Optional<bool> IsAutoBookStockAllowed { get; set; }
    /// <summary>
    /// The required unit id ties the overrides to one organizational unit.
    /// </summary>
    public required int OrganizationalUnitId { get; set; }
}
