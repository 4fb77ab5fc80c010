/*
 * Asks the server to approve the assistant proposal of the chat given by ChatId.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

public class ApproveAssistantProposalCommand
    : ICommand
    , IRequest
{
    public required int ChatId { get; set; }
}
