/*
 * An update command for one catalog. EntityId picks the catalog, and ModelUpdates lists the
 * changes, such as SimpleCatalogResourceModelUpdate or RemoveSimpleCatalogResourceModelUpdate
 * entries.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Catalogs.Web.ServiceClients
{
	public class UpdateSimpleCatalogCommand : ICommandWithResult<Unit>
	{
		public required int EntityId {get; set;}
		public List<IModelUpdateContract<SimpleCatalog>> ModelUpdates {get; set;}

		public UpdateSimpleCatalogCommand()
		{
			// The list starts empty, but EntityId must still be set in the initializer because it
			// is a required member.
			ModelUpdates = new List<IModelUpdateContract<SimpleCatalog>>();
		}
	}
}
