/*
 * Result of completing an incoming email message, reduced to a result code.
 */
namespace Qualara.Communication.Web.ServiceClients;

public class CompleteIncomingEmailMessageResult
{
	public CompleteIncomingEmailMessageResultCode ResultCode { get; set; }
}
