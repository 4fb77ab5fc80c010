/*
 * An update targeting ProductInstanceModel that names a single related product id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveInstanceRelatedProductModelUpdate : IModelUpdateContract<ProductInstanceModel>
	{
		// Prop update
		public required int RelatedProductId { get; init; }
	}
}
