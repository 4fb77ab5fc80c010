/*
 * An update targeting ProductUpdateModel that names a single product attribute id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductAttributeValueModelUpdate : IModelUpdateContract<ProductUpdateModel>
	{
		// Prop update
		public required int ProductAttributeId { get; init; }
	}
}
