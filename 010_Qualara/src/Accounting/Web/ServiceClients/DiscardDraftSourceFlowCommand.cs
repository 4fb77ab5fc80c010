/*
 * Command that discards a single draft source flow by id and is answered with its discard result
 * code.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DiscardDraftSourceFlowCommand : ICommandWithResult<DiscardDraftSourceFlowResultCode>
{
    public required int DraftSourceFlowId { get; set; }
}
