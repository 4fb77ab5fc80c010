/*
 * Command that enqueues the draft queue item named by ReportQueuedItemId.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Reports.Web.ServiceClients
{
	public class EnqueueDraftReportQueueItemCommand : ICommand
	{
		public required int ReportQueuedItemId { get; set; }
	}
}
