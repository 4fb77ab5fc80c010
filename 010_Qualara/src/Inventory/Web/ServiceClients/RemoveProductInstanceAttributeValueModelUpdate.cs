/*
 * An update targeting ProductInstanceModel that names one product attribute id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductInstanceAttributeValueModelUpdate : IModelUpdateContract<ProductInstanceModel>
	{
		// Prop update
		public required int ProductAttributeId { get; init; }
	}
}
