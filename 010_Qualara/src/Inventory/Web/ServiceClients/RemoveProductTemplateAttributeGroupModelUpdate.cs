/*
 * An update targeting ProductTemplate that names one attribute group id through its required,
 * init-only property.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductTemplateAttributeGroupModelUpdate : IModelUpdateContract<ProductTemplate>
	{
		// Prop update
		public required int ProductTemplateAttributeGroupId { get; init; }
	}
}
