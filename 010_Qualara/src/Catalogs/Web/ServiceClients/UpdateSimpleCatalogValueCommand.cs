/*
 * An update command for one catalog value. EntityId picks the value, and ModelUpdates lists the
 * changes, such as RemoveCatalogValueResourceModelUpdate entries.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Catalogs.Web.ServiceClients
{
	public class UpdateSimpleCatalogValueCommand : ICommandWithResult<Unit>
	{
		public required int EntityId {get; set;}
		public List<IModelUpdateContract<SimpleCatalogValue>> ModelUpdates {get; set;}

		public UpdateSimpleCatalogValueCommand()
		{
			// The list starts empty, so a command that is never filled carries no changes.
			ModelUpdates = new List<IModelUpdateContract<SimpleCatalogValue>>();
		}
	}
}
