/*
 * A command with no result value that names its target only by the required EntityId.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Catalogs.Web.ServiceClients
{
	public class RemoveSimpleCatalogValueCommand : ICommandWithResult<Unit>
	{
		public required int EntityId {get; set;}
	}
}
