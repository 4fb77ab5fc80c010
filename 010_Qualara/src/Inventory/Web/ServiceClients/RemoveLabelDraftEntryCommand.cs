/*
 * A command answered with Unit whose only required input is the id of one label draft entry.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Unit = Qualara.Core.Contract.Api.Response.Result.Unit;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveLabelDraftEntryCommand : ICommandWithResult<Unit>
	{
		public required int LabelDraftEntryId { get; init; }
	}
}
