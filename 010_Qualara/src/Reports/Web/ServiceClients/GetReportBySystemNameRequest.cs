/*
 * Request for one report, looked up by its system name.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetReportBySystemNameRequest : IRequest
	{
		public required string SystemName { get; set; }
	}
}
