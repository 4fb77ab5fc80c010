/*
 * Adds the awaitable form of attaching a task to a sales order quote on top of the synchronous
 * client it inherits, so implementers must supply both.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderQuoteTasksApiServiceAsyncClient : ISalesOrderQuoteTasksApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> AttachTaskToSalesOrderQuoteAsync(AttachTaskToSalesOrderQuoteCommand command);
}
