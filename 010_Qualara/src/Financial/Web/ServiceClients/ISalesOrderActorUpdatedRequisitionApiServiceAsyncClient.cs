/*
 * Adds an awaitable form of reading sales order actor-updated requisitions, with the same request
 * and list-shaped Response as the synchronous interface it extends.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderActorUpdatedRequisitionApiServiceAsyncClient : ISalesOrderActorUpdatedRequisitionApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetListResult<SalesOrderActorUpdatedRequisition>>> GetSalesOrderActorUpdatedRequisitionsAsync(
        GetSalesOrderActorUpdatedRequisitionsRequest request);
}
