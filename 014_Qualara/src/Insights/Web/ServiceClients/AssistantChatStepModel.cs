/*
 * Bundles a chat step with its proposal and create result, each held through its interface type.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class AssistantChatStepModel
{
    public IAssistantCreateResult CreateResult { get; set; }

    public IAssistantProposal Proposal { get; set; }

    public AssistantChatStep Step { get; set; }
}
