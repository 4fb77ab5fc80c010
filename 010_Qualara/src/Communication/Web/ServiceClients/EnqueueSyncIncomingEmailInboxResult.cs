/*
 * Result of enqueueing an inbox sync: the requisition id for the queued work.
 */
namespace Qualara.Communication.Web.ServiceClients;

public class EnqueueSyncIncomingEmailInboxResult
{
	public int RequisitionId { get; set; }
}
