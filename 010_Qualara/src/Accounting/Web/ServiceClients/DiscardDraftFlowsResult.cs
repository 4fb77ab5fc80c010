/*
 * Collects the per-flow discard outcomes of a batch discard request.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DiscardDraftFlowsResult
{
    public required List<DiscardDraftFlowResult> FlowsResults { get; set; }
    
}
