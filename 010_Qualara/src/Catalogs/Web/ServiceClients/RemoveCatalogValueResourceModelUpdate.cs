/*
 * An update entry for a SimpleCatalogValue that carries only the required Id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Catalogs.Web.ServiceClients
{
	public class RemoveCatalogValueResourceModelUpdate : IModelUpdateContract<SimpleCatalogValue>
	{
		public required int Id {get; set;}
	}
}
