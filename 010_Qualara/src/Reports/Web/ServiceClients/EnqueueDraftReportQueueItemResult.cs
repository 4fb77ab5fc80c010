/*
 * Result code of an enqueue, plus a delay in seconds before checking status.
 */
namespace Qualara.Reports.Web.ServiceClients
{
	public class EnqueueDraftReportQueueItemResult
	{
		public EnqueueDraftReportQueueItemResultCode ResultCode { get; set; }
		public int StatusCheckDelayInSeconds { get; set; }
	}
}
