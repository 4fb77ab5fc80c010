/*
 * Wraps the remote batch operation and the feature operations as typed HTTP clients. Each class
 * derives from WebClient, hands its configuration, log and sender to the base, and returns itself
 * as Service. Every operation has an async method that returns the sender's PostAsync task and a
 * sync method that calls Post, logs any exception as a warning and rethrows it. Both methods of
 * one operation send the same payload with the same three name strings and expect the same
 * response type, so the two stay interchangeable for a caller.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{ 
    #region Service Clients

    /// <summary>
    /// Client for the batch endpoint, which sends a BatchCommand and gets back a Response holding a
    /// list of SequenceResult. It derives from WebClient over its async interface and also
    /// implements the sync interface, so one instance serves callers of either.
    /// </summary>
    internal class AppBuilderBatchApiServiceClient : WebClient<IAppBuilderBatchApiServiceAsyncClient>,
       IAppBuilderBatchApiServiceAsyncClient, IAppBuilderBatchApiServiceClient
    {
        /// <summary>
        /// Only forwards to the base. The _httpSender and _log that the methods use are inherited
        /// and are not set here.
        /// </summary>
        public AppBuilderBatchApiServiceClient(WebClientConfiguration config, ILog<AppBuilderBatchApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this makes the instance itself the async client that the base's Service
        /// exposes.
        /// </summary>
        public override IAppBuilderBatchApiServiceAsyncClient Service => this;

        /// <summary>
        /// The task from PostAsync is returned unawaited, so no handler here can catch or log a
        /// failure. It reaches the caller unlogged, either thrown by PostAsync or carried by the
        /// task.
        /// </summary>
        public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
        {
            var result = _httpSender.PostAsync<Response<IList<SequenceResult>>>(command,
                "appBuilder", "appBuilderBatch", "executeBatch");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
        {
            try
            {
                return _httpSender.Post<Response<IList<SequenceResult>>>(command,
                    "appBuilder", "appBuilderBatch", "executeBatch");
            }
            catch (Exception exception)
            {
                // ToString keeps the exception type, message, stack trace and inner exceptions in
                // the warning, not just the message.
                _log.Warn(exception.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // logging never swallows the failure.
                throw;
            }
        }
    }

    /// <summary>
    /// Client for feature operations: create a feature group, list features, and update a feature
    /// or a feature group. The create call yields Response&lt;int&gt;, and the two updates yield
    /// Response&lt;Unit&gt;.
    /// </summary>
    internal class FeatureApiServiceClient : WebClient<IFeatureApiServiceAsyncClient>,
       IFeatureApiServiceAsyncClient, IFeatureApiServiceClient
    {
        public FeatureApiServiceClient(WebClientConfiguration config, ILog<FeatureApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IFeatureApiServiceAsyncClient Service => this;

        public Task<Response<int>> CreateFeatureGroupAsync(CreateFeatureGroupCommand command)
        {
            var result = _httpSender.PostAsync<Response<int>>(command,
                "appBuilder", "feature", "createFeatureGroup");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<int> CreateFeatureGroup(CreateFeatureGroupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command,
                    "appBuilder", "feature", "createFeatureGroup");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is a read, but it is still sent with PostAsync, with the request object as the
        /// payload handed to the sender.
        /// </summary>
        public Task<Response<IList<Feature>>> GetAllFeaturesAsync(GetAllFeaturesRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<Feature>>>(request,
                "appBuilder", "feature", "getAllFeatures");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IList<Feature>> GetAllFeatures(GetAllFeaturesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Feature>>>(request,
                    "appBuilder", "feature", "getAllFeatures");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateFeatureAsync(UpdateFeatureCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "appBuilder", "feature", "updateFeature");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> UpdateFeature(UpdateFeatureCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "appBuilder", "feature", "updateFeature");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateFeatureGroupAsync(UpdateFeatureGroupCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command,
                "appBuilder", "feature", "updateFeatureGroup");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> UpdateFeatureGroup(UpdateFeatureGroupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "appBuilder", "feature", "updateFeatureGroup");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }

    #endregion
}
