/*
 * Reports the outcome of approving and sending messages as one result kind value.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ApproveAndSendMessagesResult
{
    public ApproveAndSendMessagesResultKind ResultKind { get; set; }
}
