/*
 * Result of a send-message-to-actor requisition check, counting requisitions in total and as
 * failed, pending, sent or skipped.
 */
namespace Qualara.Communication.Web.ServiceClients;

public class CheckSendMessageToActorRequisitionsResult
{
	public int FailedCount { get; set; }

	public int PendingCount { get; set; }

	public int SentCount { get; set; }

	public int SkippedCount { get; set; }

	public int TotalCount { get; set; }
}
