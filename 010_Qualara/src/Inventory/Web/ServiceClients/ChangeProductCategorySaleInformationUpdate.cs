/*
 * Sets a product category's sale information text; here it is a plain required string and not
 * wrapped in Optional.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeProductCategorySaleInformationUpdate
    : IModelUpdateContract<ProductCategory>
{
    public required string Text { get; set; }
}
