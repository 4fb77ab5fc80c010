/*
 * Command typed to yield a Unit result, identified by the required requisition id.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class ResetEanRequisitionCommand : ICommandWithResult<Unit>
{
    public required int RequisitionId { get; set; }
}
