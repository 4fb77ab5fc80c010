/*
 * Sends create, delete, get, list and update operations for EAV field tags to the remote
 * scheduling service, each as a POST of the command or request object under the
 * "schedulingEavFieldTag" route. Each operation has an async method that returns the sender's task
 * as is, and a sync method that logs a failure as a warning before rethrowing it. The paired
 * methods share identical route strings, and the class acts as its own async Service. Commands and
 * requests pass through unchanged, so any validation happens in the sender or on the remote side.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.EavFieldTags;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
    internal class SchedulingEavFieldTagApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<ISchedulingEavFieldTagApiServiceAsyncClient>, ISchedulingEavFieldTagApiServiceAsyncClient, ISchedulingEavFieldTagApiServiceClient
    {
        /// <summary>
        /// The configuration, log and sender are all handed to the base class, and the methods
        /// below send through the _httpSender and _log members it exposes.
        /// </summary>
        public SchedulingEavFieldTagApiServiceClient(WebClientConfiguration config, ILog<SchedulingEavFieldTagApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }


        public override ISchedulingEavFieldTagApiServiceAsyncClient Service => this;


        /// <summary>
        /// A create comes back wrapped in CreateResult, while delete and update come back as
        /// Response&lt;Unit&gt;, which carries no data value of its own.
        /// </summary>
        public Task<Response<CreateResult>> CreateEavFieldTagAsync(CreateEavFieldTagCommand command)
        {
            var response = _httpSender.PostAsync<Response<CreateResult>>(command, "scheduling", "schedulingEavFieldTag", "createEavFieldTag");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<CreateResult> CreateEavFieldTag(CreateEavFieldTagCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "scheduling", "schedulingEavFieldTag", "createEavFieldTag");
            }
            catch (Exception ex)
            {
                // The exception is logged at warning level with its full text and then rethrown
                // unchanged, so callers still see the original failure.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the sync version, this does not log errors, so a caller awaiting the task must
        /// handle or log any exception itself.
        /// </summary>
        public Task<Response<Unit>> DeleteEavFieldTagAsync(DeleteEavFieldTagCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "schedulingEavFieldTag", "deleteEavFieldTag");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> DeleteEavFieldTag(DeleteEavFieldTagCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "scheduling", "schedulingEavFieldTag", "deleteEavFieldTag");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetEavFieldTag and GetEavFieldTags differ only in the request type, the operation string
        /// and the wrapper, GetResult for one tag and GetListResult for many.
        /// </summary>
        public Task<Response<GetResult<EavFieldTag>>> GetEavFieldTagAsync(GetEavFieldTagRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<EavFieldTag>>>(request, "scheduling", "schedulingEavFieldTag", "getEavFieldTag");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<EavFieldTag>> GetEavFieldTag(GetEavFieldTagRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EavFieldTag>>>(request, "scheduling", "schedulingEavFieldTag", "getEavFieldTag");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetListResult<EavFieldTag>>> GetEavFieldTagsAsync(GetEavFieldTagsRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetListResult<EavFieldTag>>>(request, "scheduling", "schedulingEavFieldTag", "getEavFieldTags");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetListResult<EavFieldTag>> GetEavFieldTags(GetEavFieldTagsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<EavFieldTag>>>(request, "scheduling", "schedulingEavFieldTag", "getEavFieldTags");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateEavFieldTagAsync(UpdateEavFieldTagCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "schedulingEavFieldTag", "updateEavFieldTag");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> UpdateEavFieldTag(UpdateEavFieldTagCommand command)
        {
            try
            {
                // Update posts to "updateEavFieldTag" in both the sync and async forms; renaming
                // one without the other would split the pair.
                return _httpSender.Post<Response<Unit>>(command, "scheduling", "schedulingEavFieldTag", "updateEavFieldTag");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
