/*
 * A command for one product instance id, answered with a RecalculateProductInstanceMessagesResult
 * holding a result kind.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RecalculateProductInstanceMessagesCommand : ICommandWithResult<RecalculateProductInstanceMessagesResult>
	{
		public required int ProductInstanceId { get; init; }
	}
}
