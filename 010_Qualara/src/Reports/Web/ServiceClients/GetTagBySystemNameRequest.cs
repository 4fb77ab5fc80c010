/*
 * Request for one tag, looked up by its system name.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetTagBySystemNameRequest : IRequest
	{
		public required string SystemName { get; set; }
	}
}
