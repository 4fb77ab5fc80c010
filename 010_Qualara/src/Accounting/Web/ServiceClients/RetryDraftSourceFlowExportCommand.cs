/*
 * Names, by a required id, the draft source flow whose export is retried; its reply type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class RetryDraftSourceFlowExportCommand : ICommandWithResult<Unit>
{
    public required int DraftSourceFlowId { get; set; }
}
