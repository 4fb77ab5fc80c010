/*
 * An update targeting ProductTemplate that names one product attribute id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductTemplateAttributeModelUpdate : IModelUpdateContract<ProductTemplate>
	{
		// Prop update
		public required int ProductAttributeId { get; init; }
	}
}
