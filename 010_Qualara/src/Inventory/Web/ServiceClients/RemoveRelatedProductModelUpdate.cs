/*
 * An update targeting ProductUpdateModel that names one related product id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveRelatedProductModelUpdate : IModelUpdateContract<ProductUpdateModel>
	{
		// Prop update
		public required int RelatedProductId { get; init; }
	}
}
