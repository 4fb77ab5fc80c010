/*
 * Number of items enqueued when the report generation queue was repopulated.
 */
namespace Qualara.Reports.Web.ServiceClients
{
	public class RepopulateReportGenerationQueueResult
	{
		public int EnqueuedItemsCount { get; set; }
	}
}
