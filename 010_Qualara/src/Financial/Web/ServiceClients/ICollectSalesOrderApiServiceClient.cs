/*
 * Declares two operations on sales order collection, collecting and rejecting, each taking a
 * command and returning its own result type. The async interface extends the sync one and adds a
 * Task-returning version of both.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients;

public interface ICollectSalesOrderApiServiceClient
{
    [MustUseReturnValue]
    public Response<CollectSalesOrderResult> CollectSalesOrder(CollectSalesOrderCommand command);
    [MustUseReturnValue]
    public Response<RejectSalesOrderCollectionResult> RejectSalesOrderCollection(RejectSalesOrderCollectionCommand command);
}

public interface ICollectSalesOrderApiServiceAsyncClient : ICollectSalesOrderApiServiceClient
{
    [MustUseReturnValue]
    public Task<Response<CollectSalesOrderResult>> CollectSalesOrderAsync(CollectSalesOrderCommand command);
    [MustUseReturnValue]
    public Task<Response<RejectSalesOrderCollectionResult>> RejectSalesOrderCollectionAsync(RejectSalesOrderCollectionCommand command);
}
