/*
 * Declares the single blocking call that attaches a task to a sales order quote, returning no
 * payload beyond the Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Financial.Web.ServiceClients;

public interface ISalesOrderQuoteTasksApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> AttachTaskToSalesOrderQuote(AttachTaskToSalesOrderQuoteCommand command);
}
