/*
 * An update targeting ProductUpdateModel that names one product image id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductImageModelUpdate : IModelUpdateContract<ProductUpdateModel>
	{
		// Prop update
		public required int ProductImageId { get; init; }
	}
}
