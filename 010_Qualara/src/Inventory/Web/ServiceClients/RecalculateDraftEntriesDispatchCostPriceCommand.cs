/*
 * A command answered with the Unit result type, carrying only the required draft id it works on.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Unit = Qualara.Core.Contract.Api.Response.Result.Unit;


namespace Qualara.Inventory.Web.ServiceClients
{
    public class RecalculateDraftEntriesDispatchCostPriceCommand : ICommandWithResult<Unit>
	{
		public required int DraftId { get; init; }
	}
}
