/*
 * Forwards the requeueEmailQueueItems operation to a remote service over HTTP, in a task-returning
 * and a blocking form. Both pass the command to the shared IHttpSender with the segments
 * "communication" and "emailQueueItem". The blocking form logs any exception as a warning and
 * rethrows it.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

#nullable enable

using System;
using System.Threading.Tasks;



namespace Qualara.Communication.Web.ServiceClients
{
/// <summary>
/// Implements both the async and the blocking queue-item interfaces, exposing itself as the async
/// one through Service.
/// </summary>
internal class EmailQueueItemApiServiceClient : WebClient<IEmailQueueItemApiServiceAsyncClient>, IEmailQueueItemApiServiceAsyncClient, IEmailQueueItemApiServiceClient
{
    public EmailQueueItemApiServiceClient(WebClientConfiguration config,
        ILog<EmailQueueItemApiServiceClient> log,
        IHttpSender httpSender
    ) : base(config, log, httpSender)
    {
    }

    public override IEmailQueueItemApiServiceAsyncClient Service => this;

    public Task<Response<RequeueEmailQueueItemsResult>> RequeueEmailQueueItemsAsync(RequeueEmailQueueItemsCommand command)
    {
        Task<Response<RequeueEmailQueueItemsResult>> result = _httpSender.PostAsync<Response<RequeueEmailQueueItemsResult>>(command, "communication", "emailQueueItem", "requeueEmailQueueItems");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Waits for the reply and returns the Response of RequeueEmailQueueItemsResult as received;
    /// exceptions are logged, then rethrown unchanged.
    /// </summary>
    public Response<RequeueEmailQueueItemsResult> RequeueEmailQueueItems(RequeueEmailQueueItemsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<RequeueEmailQueueItemsResult>>(command, "communication", "emailQueueItem", "requeueEmailQueueItems");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }


} // class EmailQueueItemApiServiceClient

} // namespace Qualara.Communication.Web.ServiceClients
