/*
 * Adds a product attribute, given by its required id, to a product template, with Optional
 * web-shop visibility and an Optional attribute group id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductTemplateAttributeModelUpdate : IModelUpdateContract<ProductTemplate>
{
    public Optional<bool> IsVisibleInWebShop { get; set; }
    public Optional<Guid> ProductAttributeGroupId { get; set; }
    public required int ProductAttributeId { get; set; }
}
