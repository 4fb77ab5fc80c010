/*
 * Request for the reports of the tag given by its system name.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetReportsByTagNameRequest : IRequest
	{
		public required string SystemName { get; set; }
	}
}
