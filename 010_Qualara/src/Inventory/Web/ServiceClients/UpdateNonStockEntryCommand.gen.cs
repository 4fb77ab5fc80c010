/*
 * Defines a batch command that applies a list of model updates to one non-stock entry, chosen by
 * EntityId, and returns Unit. The list starts empty for callers to fill.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UpdateNonStockEntryCommand : ICommandWithResult<Unit>
	{
		public required int EntityId { get; set; }

		public List<IModelUpdateContract<NonStockEntry>> ModelUpdates { get; set; }

		public UpdateNonStockEntryCommand()
		{
			ModelUpdates = new List<IModelUpdateContract<NonStockEntry>>();
		}
	}
}
