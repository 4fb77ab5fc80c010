/*
 * Batch form of the discard command: it takes a list of flow ids and is answered with a
 * DiscardDraftFlowsResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DiscardDraftSourceFlowsCommand : ICommandWithResult<DiscardDraftFlowsResult>
{
    public required List<int> DraftSourceFlowIds { get; set; }
}
