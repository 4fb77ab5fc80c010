/*
 * An update entry for a SimpleCatalog that carries only the required Id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Catalogs.Web.ServiceClients
{
	public class RemoveSimpleCatalogResourceModelUpdate : IModelUpdateContract<SimpleCatalog>
	{
		public required int Id {get; set;}
	}
}
