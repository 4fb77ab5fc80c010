/*
 * Request for one tag preferences level by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetTagPreferencesLevelRequest : IRequest
	{
		public required int Id { get; set; }
	}
}
