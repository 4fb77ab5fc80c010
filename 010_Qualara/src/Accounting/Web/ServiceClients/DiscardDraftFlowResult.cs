/*
 * Outcome of discarding one draft source flow, keyed by the flow's id.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DiscardDraftFlowResult
{
    public int DraftSourceFlowId { get; set; }

    public DiscardDraftSourceFlowResultCode ResultCode { get; set; }
}
