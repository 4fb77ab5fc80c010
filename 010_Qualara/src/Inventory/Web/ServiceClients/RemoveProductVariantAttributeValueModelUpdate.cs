/*
 * An update targeting ProductVariantUpdateModel that names one product attribute id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductVariantAttributeValueModelUpdate : IModelUpdateContract<ProductVariantUpdateModel>
	{
		// Prop update
		public required int ProductAttributeId { get; init; }
	}
}
