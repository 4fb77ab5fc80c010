/*
 * Result of discarding a message: a success flag and a result code.
 */
namespace Qualara.Communication.Web.ServiceClients;

public class DiscardIncomingEmailMessageResult
{
	public bool IsSuccess { get; set; }

	public DiscardIncomingEmailMessageResultCode ResultCode { get; set; }
}
