/*
 * Declares two commands on a product instance's related sales order. Remove returns Unit; upsert
 * returns a CommandResult carrying an UpsertProductInstanceRelatedSalesOrderResultKind. The async
 * interface extends the sync one with Task-returning twins of both, so its implementers provide
 * all four methods.
 */
#nullable disable
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IRelatedSalesOrderApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> RemoveProductInstanceRelatedSalesOrder(RemoveProductInstanceRelatedSalesOrderCommand command);

    [MustUseReturnValue]
    Response<CommandResult<UpsertProductInstanceRelatedSalesOrderResultKind>> UpsertProductInstanceRelatedSalesOrder(UpsertProductInstanceRelatedSalesOrderCommand command);
}

public interface IRelatedSalesOrderApiServiceAsyncClient : IRelatedSalesOrderApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> RemoveProductInstanceRelatedSalesOrderAsync(RemoveProductInstanceRelatedSalesOrderCommand command);

    [MustUseReturnValue]
    Task<Response<CommandResult<UpsertProductInstanceRelatedSalesOrderResultKind>>> UpsertProductInstanceRelatedSalesOrderAsync(UpsertProductInstanceRelatedSalesOrderCommand command);
}
