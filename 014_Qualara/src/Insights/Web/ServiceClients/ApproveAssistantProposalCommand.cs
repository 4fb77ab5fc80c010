/*
 * Command approving an assistant proposal in the chat with the given ChatId.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class ApproveAssistantProposalCommand : ICommand
{
    public required int ChatId { get; set; }
}
