/*
 * Request for one report by id, with an Optional choice of which properties to load.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetReportRequest : IRequest
	{
		public required int Id { get; set; }
		public Optional<ReportProperties> PropertiesToLoad { get; set; }
	}
}
