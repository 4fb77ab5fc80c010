/*
 * Declares Billwerk invoice create, get and sync-retry operations, both synchronously and through
 * an async interface that inherits the synchronous one. Each async method takes the same argument
 * and returns the matching Response inside a Task, so an implementer of the async interface
 * provides six methods.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Payments.Web.ServiceClients;

public interface IBillwerkInvoiceApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateBillwerkInvoice(CreateBillwerkInvoiceCommand command);

    [MustUseReturnValue]
    Response<GetResult<BillwerkInvoice>> GetBillwerkInvoice(GetBillwerkInvoiceRequest request);

    [MustUseReturnValue]
    Response<RetryBillwerkInvoiceSyncResult> RetryBillwerkInvoiceSync(RetryBillwerkInvoiceSyncCommand command);
}

public interface IBillwerkInvoiceApiServiceAsyncClient : IBillwerkInvoiceApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateBillwerkInvoiceAsync(CreateBillwerkInvoiceCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<BillwerkInvoice>>> GetBillwerkInvoiceAsync(GetBillwerkInvoiceRequest request);

    [MustUseReturnValue]
    Task<Response<RetryBillwerkInvoiceSyncResult>> RetryBillwerkInvoiceSyncAsync(RetryBillwerkInvoiceSyncCommand command);
}
