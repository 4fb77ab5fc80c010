/*
 * Outcome of approving a proposal: a result code and an optional step id.
 */
namespace Qualara.Insights.Web.ServiceClients;

public class ApproveAssistantProposalResult
{
    public int? AssistantStepId { get; set; }
    public ApproveAssistantProposalResultCode ResultCode { get; set; }
}
