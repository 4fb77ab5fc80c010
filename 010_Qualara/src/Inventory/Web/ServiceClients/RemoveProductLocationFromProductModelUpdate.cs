/*
 * An update targeting ProductUpdateModel that names one product location id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductLocationFromProductModelUpdate : IModelUpdateContract<ProductUpdateModel>
	{
		// Prop update
		public required int ProductLocationId { get; init; }
	}
}
