/*
 * Sends a BatchCommand to the scheduling module's batch operation and returns a list of
 * SequenceResult values wrapped in a Response. The async form returns the sender's task unchanged.
 * The blocking form logs any exception as a warning and rethrows it, so the caller still sees the
 * failure.
 */
using System;
using System.Net.Http;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients;

    internal class SchedulingBatchApiServiceClient : WebClient<ISchedulingBatchApiServiceAsyncClient>, ISchedulingBatchApiServiceAsyncClient, ISchedulingBatchApiServiceClient
{
    public SchedulingBatchApiServiceClient(WebClientConfiguration config, ILog<SchedulingBatchApiServiceClient> log, IHttpSender httpSender)
     : base(config, log, httpSender)
    {
    }
    /// <summary>
    /// Returns this instance, which implements the async client interface itself.
    /// </summary>
    public override ISchedulingBatchApiServiceAsyncClient Service => this;
    public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
    {
        Task<Response<IList<SequenceResult>>> task = _httpSender.PostAsync<Response<IList<SequenceResult>>>(command, "scheduling", "schedulingBatch", "executeBatch");
        task.ConfigureAwait(continueOnCapturedContext: false);
        return task;
    }
    public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
    {
        try
        {
            return _httpSender.Post<Response<IList<SequenceResult>>>(command, "scheduling", "schedulingBatch", "executeBatch");
        }
        catch(Exception ex)
        {
            // throw; rethrows the same exception object after logging and keeps its stack trace.
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
