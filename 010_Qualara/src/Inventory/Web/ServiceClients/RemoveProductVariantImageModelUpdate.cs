/*
 * An update targeting ProductVariantUpdateModel that names one product image id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductVariantImageModelUpdate : IModelUpdateContract<ProductVariantUpdateModel>
	{
		// Prop update
		public required int ProductImageId { get; init; }
	}
}
