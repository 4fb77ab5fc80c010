/*
 * Outcome of approving a proposal: a result code and a nullable assistant step id.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class ApproveAssistantProposalResult
{
    public int? AssistantStepId { get; set; }

    public ApproveAssistantProposalResultCode ResultCode { get; set; }
}
