/*
 * Provides awaitable lookups of how a sales order reacts to a boolean field change or to a
 * trigger, layered over the synchronous reactions client it extends. Only read calls appear here,
 * and each returns its reaction object directly as the Response payload.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderReactionsApiServiceAsyncClient : ISalesOrderReactionsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<SalesOrderReactionOnBooleanFieldChange>> GetSalesOrderReactionOnBooleanFieldChangeAsync(
        GetSalesOrderReactionOnBooleanFieldChangeRequest request);

    [MustUseReturnValue]
    Task<Response<SalesOrderReactionOnTrigger>> GetSalesOrderReactionOnTriggerAsync(
        GetSalesOrderReactionOnTriggerRequest request);
}
