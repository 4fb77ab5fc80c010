/*
 * Outcome of completing a communication step: an overall kind, separate communication and
 * send-message kinds, and error text.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CompleteCommunicationStepResult
    {
        public CommunicationResultKind CommunicationResult { get; set; }
        public string Error { get; set; }
        public CompleteCommunicationStepResultKind Kind { get; set; }
        public SendMessageResultKind SendMessageResult { get; set; }
    }
}
