/*
 * Names, by a required id, the draft source flow to retry, with optional external appendix source
 * info; its reply type is RetryDraftSourceFlowProcessingResult.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients;

public class RetryDraftSourceFlowProcessingCommand : ICommandWithResult<RetryDraftSourceFlowProcessingResult>
{
    public required int DraftSourceFlowId { get; set; }
    public Optional<ExternalAppendixReferenceSource> ExternalAppendixSourceInfo { get; set; }
}
