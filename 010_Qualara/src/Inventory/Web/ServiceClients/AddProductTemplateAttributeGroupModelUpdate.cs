/*
 * Adds an attribute group to a product template. UniqueId is required yet nullable, so callers
 * must set it explicitly even when the value is null.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductTemplateAttributeGroupModelUpdate : IModelUpdateContract<ProductTemplate>
{
    public required string DisplayName { get; set; }

    public required Guid? UniqueId { get; set; }
}
