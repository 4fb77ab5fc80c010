/*
 * Declares a synchronous read of sales order actor-updated requisitions, returning them as a
 * list-shaped result inside a Response wrapper.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderActorUpdatedRequisitionApiServiceClient
{
    [MustUseReturnValue]
    Response<GetListResult<SalesOrderActorUpdatedRequisition>> GetSalesOrderActorUpdatedRequisitions(
        GetSalesOrderActorUpdatedRequisitionsRequest request);
}
