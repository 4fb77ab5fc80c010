/*
 * Result of creating an inbox: the new inbox id and a result code.
 */
namespace Qualara.Communication.Web.ServiceClients;

public class CreateIncomingEmailInboxResult
{
	public int InboxId { get; set; }

	public CreateIncomingEmailInboxResultCode ResultCode { get; set; }
}
