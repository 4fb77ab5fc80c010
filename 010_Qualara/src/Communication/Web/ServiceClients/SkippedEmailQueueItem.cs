/*
 * One email queue item that a requeue left out, with its skip reason.
 */
namespace Qualara.Communication.Web.ServiceClients
{
    public class SkippedEmailQueueItem
    {
        public int EmailQueueItemId { get; set; }

        public RequeueSkipReason Reason { get; set; }
    }
}
