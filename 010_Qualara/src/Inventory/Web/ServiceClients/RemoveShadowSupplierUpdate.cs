/*
 * An update targeting StockSetup that names one shadow supplier actor id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveShadowSupplierUpdate : IModelUpdateContract<StockSetup>
	{
		// Prop update
		public required int ShadowSupplierActorId { get; init; }
	}
}
