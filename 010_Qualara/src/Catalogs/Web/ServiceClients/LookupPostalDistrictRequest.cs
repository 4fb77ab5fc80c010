/*
 * A postal district lookup request that, unlike the country lookup, also requires CountryName,
 * which is set at creation along with the pattern and the cap.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Catalogs.Web.ServiceClients
{
	public class LookupPostalDistrictRequest : ILookupRequest
	{

		public required string CountryName {get; set;}
		public Optional<List<int>> IdsToExclude {get; set;}
		public required int MaxOptions {get; set;}
		public required string Pattern {get; set;}
	}
}
