/*
 * An update targeting ProductAttributeUpdateModel that names a single attribute option id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductAttributeOptionModelUpdate : IModelUpdateContract<ProductAttributeUpdateModel>
	{
		// Prop update
		public required int OptionId { get; init; }
	}
}
