/*
 * Defines the request for deleting a sales subscription by its id and the result type that carries
 * the mark-as-deleted outcome code of that deletion.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class DeleteSalesSubscriptionCommand : ICommandWithResult<DeleteSalesSubscriptionResult>
{
    public required int SalesSubscriptionId { get; set; }
}

public class DeleteSalesSubscriptionResult
{
    public MarkAsDeletedResultCode ResultCode { get; set; }
}
