/*
 * Exposes one remote payments operation, re-enqueueing missed billwerk synchronizations, as a sync
 * and an async POST through the inherited _httpSender. Both forms send the command under
 * "payments", "billwerkSupport" and "reenqueueBillwerkMissedSynchronizations" and read a
 * Response<Unit>. Only the sync form logs a failure before rethrowing it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Payments.Web.ServiceClients;

internal class BillwerkSupportApiServiceClient
    : WebClient<IBillwerkSupportApiServiceAsyncClient>, IBillwerkSupportApiServiceAsyncClient, IBillwerkSupportApiServiceClient
{
    public BillwerkSupportApiServiceClient(WebClientConfiguration config,
        ILog<BillwerkSupportApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    public override IBillwerkSupportApiServiceAsyncClient Service => this;
    /// <summary>
    /// Returns the sender's task unawaited. The caller gets only the Unit envelope back, so
    /// whatever was re-enqueued is not reported in the reply.
    /// </summary>
    public Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> ReenqueueBillwerkMissedSynchronizationsAsync(ReenqueueBillwerkMissedSynchronizationsCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(
            command, "payments", "billwerkSupport", "reenqueueBillwerkMissedSynchronizations");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<Qualara.Core.Contract.Api.Response.Result.Unit> ReenqueueBillwerkMissedSynchronizations(ReenqueueBillwerkMissedSynchronizationsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(
                command, "payments", "billwerkSupport", "reenqueueBillwerkMissedSynchronizations");
        }
        catch (Exception ex)
        {
            // Logs the exception text as a warning, then rethrows the same exception with its
            // stack trace intact.
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
