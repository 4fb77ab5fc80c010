/*
 * Result of a bulk start of incoming email data extraction: a result code and a nullable count of
 * affected messages.
 */
namespace Qualara.Communication.Web.ServiceClients;

public class BulkStartIncomingEmailMessageDataExtractionResult
{
	public int? AffectedMessagesCount { get; set; }

	public BulkStartIncomingEmailMessageDataExtractionResultCode ResultCode { get; set; }
}
