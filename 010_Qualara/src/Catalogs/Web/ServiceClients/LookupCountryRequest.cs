/*
 * A lookup request for countries. The pattern and the option cap are required, so they must be set
 * when the object is created, while the excluded ids are optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Catalogs.Web.ServiceClients
{
	public class LookupCountryRequest : ILookupRequest
	{
		public Optional<List<int>> IdsToExclude {get; set;}
		public required int MaxOptions {get; set;}
		public required string Pattern {get; set;}
	}


}
