/*
 * Exposes three remote payments operations on billwerk invoices (create, get and retry sync) as
 * typed POST calls, each in a synchronous and an asynchronous form. Every method hands its command
 * or request object to the inherited _httpSender together with the strings "payments",
 * "billwerkInvoice" and an operation name, and the generic argument sets the Response type the
 * reply is read as. The synchronous forms log any exception as a warning and rethrow it. The
 * asynchronous forms return the sender's task as is, so this class logs nothing for them.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Payments.Web.ServiceClients;

internal class BillwerkInvoiceApiServiceClient
    : WebClient<IBillwerkInvoiceApiServiceAsyncClient>, IBillwerkInvoiceApiServiceAsyncClient, IBillwerkInvoiceApiServiceClient
{
    /// <summary>
    /// Holds no state of its own: config, log and sender go to the WebClient base, which supplies
    /// the _httpSender and _log members the methods below use.
    /// </summary>
    public BillwerkInvoiceApiServiceClient(WebClientConfiguration config,
        ILog<BillwerkInvoiceApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Code that reaches this client through the base class's Service property gets this same
    /// instance back, because the class implements the async interface itself.
    /// </summary>
    public override IBillwerkInvoiceApiServiceAsyncClient Service => this;
    /// <summary>
    /// Returns the sender's task without awaiting it, so a failed post shows up only where the
    /// caller awaits the task.
    /// </summary>
    public Task<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>> CreateBillwerkInvoiceAsync(CreateBillwerkInvoiceCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>>(
            command, "payments", "billwerkInvoice", "createBillwerkInvoice");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<Qualara.Core.Contract.Api.Response.Result.CreateResult> CreateBillwerkInvoice(CreateBillwerkInvoiceCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>>(
                command, "payments", "billwerkInvoice", "createBillwerkInvoice");
        }
        catch (Exception ex)
        {
            // ex.ToString() includes the message and stack trace. The bare throw that follows
            // rethrows the same exception with its stack intact, so callers still see the failure
            // after it is logged.
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkInvoice>>> GetBillwerkInvoiceAsync(GetBillwerkInvoiceRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkInvoice>>>(
            request, "payments", "billwerkInvoice", "getBillwerkInvoice");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkInvoice>> GetBillwerkInvoice(GetBillwerkInvoiceRequest request)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkInvoice>>>(
                request, "payments", "billwerkInvoice", "getBillwerkInvoice");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Shares the operation name "retryBillwerkInvoiceSync" with the synchronous form below, so
    /// both reach one remote operation. A rename in one of them would make the two forms call
    /// different operations.
    /// </summary>
    public Task<Response<RetryBillwerkInvoiceSyncResult>> RetryBillwerkInvoiceSyncAsync(RetryBillwerkInvoiceSyncCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<RetryBillwerkInvoiceSyncResult>>(
            command, "payments", "billwerkInvoice", "retryBillwerkInvoiceSync");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<RetryBillwerkInvoiceSyncResult> RetryBillwerkInvoiceSync(RetryBillwerkInvoiceSyncCommand command)
    {
        try
        {
            return _httpSender.Post<Response<RetryBillwerkInvoiceSyncResult>>(
                command, "payments", "billwerkInvoice", "retryBillwerkInvoiceSync");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
