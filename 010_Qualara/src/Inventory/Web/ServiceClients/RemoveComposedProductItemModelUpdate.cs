/*
 * An update targeting ProductUpdateModel that names one composed product item id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveComposedProductItemModelUpdate : IModelUpdateContract<ProductUpdateModel>
	{
		// Prop update
		public required int ComposedProductItemId { get; init; }
	}
}
