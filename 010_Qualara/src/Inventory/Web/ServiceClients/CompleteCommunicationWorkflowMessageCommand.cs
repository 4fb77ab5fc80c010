/*
 * Command completing one workflow message; MessageId must be set in any initializer, while
 * CompleteIfSendingMediaDisabled is an Optional flag.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CompleteCommunicationWorkflowMessageCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<CompleteCommunicationStepResult>
    {
        public Qualara.Core.Contract.Api.Optional<bool> CompleteIfSendingMediaDisabled { get; set; }
        public required int MessageId { get; set; }
    }
}
