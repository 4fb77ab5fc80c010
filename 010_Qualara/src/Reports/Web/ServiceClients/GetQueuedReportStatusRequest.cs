/*
 * Request for the status of one queued report item, given by its id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetQueuedReportStatusRequest : IRequest
	{
		public required int ReportQueuedItemId { get; set; }
	}
}
