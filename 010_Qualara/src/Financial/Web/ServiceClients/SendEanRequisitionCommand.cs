/*
 * Sends one requisition by id and returns Unit, so the result carries no data of its own.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class SendEanRequisitionCommand : ICommandWithResult<Unit>
{
    public required int RequisitionId
    {
        get;
        set;
    }
}
