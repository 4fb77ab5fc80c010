/*
 * A per-culture change to a catalog's text. CultureName is required, while Description and
 * DisplayName are each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Catalogs.Web.ServiceClients
{
	public class SimpleCatalogResourceModelUpdate : IModelUpdateContract<SimpleCatalog>
	{
		public required string CultureName {get; set;}
		public Optional<string> Description {get; set;}
		public Optional<string> DisplayName {get; set;}
	}

}
