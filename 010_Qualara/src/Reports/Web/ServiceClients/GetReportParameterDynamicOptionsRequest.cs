/*
 * Request for the dynamic options of one named parameter of the report given by ReportId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetReportParameterDynamicOptionsRequest : IRequest
	{
		public required string ParameterName { get; set; }
		public required int ReportId { get; set; }
	}
}
