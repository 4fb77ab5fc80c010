/*
 * Wraps five tag operations on actor EAV fields as remote calls over the inherited HTTP sender:
 * create, delete, get one, get a list and update. Each operation comes as a pair: an Async method
 * that returns the sender's task directly, and a blocking method that makes the same post, logs
 * any exception as a warning and rethrows it. Every pair shares the segments "actors" and
 * "actorsEavFieldTag" and differs only in the last string, so that string must match between the
 * two members of a pair. Service returns this, so the class serves as its own async client.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFieldTags;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
    internal class ActorsEavFieldTagApiServiceClient :
        WebClient<IActorsEavFieldTagApiServiceAsyncClient>,
        IActorsEavFieldTagApiServiceAsyncClient,
        IActorsEavFieldTagApiServiceClient
    {
        public ActorsEavFieldTagApiServiceClient(WebClientConfiguration config,
            ILog<ActorsEavFieldTagApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
        {
            // no-op: base handles config, logging and http sender
        }

        /// <summary>
        /// Returning this makes the base's Service and this instance the same object, so no
        /// separate async proxy exists.
        /// </summary>
        public override IActorsEavFieldTagApiServiceAsyncClient Service
        {
            get { return this; }
        }

        public Task<Response<CreateResult>> CreateEavFieldTagAsync(
            CreateEavFieldTagCommand command)
        {
            // There is no try/catch here, so this method writes no log entry, and whatever
            // PostAsync throws or faults with goes straight to the caller.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "actors", "actorsEavFieldTag",
                "createEavFieldTag");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateEavFieldTag(CreateEavFieldTagCommand command)
        {
            try
            {
                // The type argument fixes what the call returns, here a Response wrapping a
                // CreateResult, which matches the async twin.
                return _httpSender.Post<Response<CreateResult>>(command, "actors", "actorsEavFieldTag",
                    "createEavFieldTag");
            }
            catch (System.Exception e)
            {
                // The full exception text, stack included, is logged, and then throw; rethrows the
                // same exception with its stack intact.
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> DeleteEavFieldTagAsync(DeleteEavFieldTagCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorsEavFieldTag",
                "deleteEavFieldTag");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> DeleteEavFieldTag(DeleteEavFieldTagCommand command)
        {
            try
            {
                // Delete and update use Unit as the payload type, so the call yields no data
                // beyond the Response wrapper.
                return _httpSender.Post<Response<Unit>>(command, "actors", "actorsEavFieldTag", "deleteEavFieldTag");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<EavFieldTag>>> GetEavFieldTagAsync(GetEavFieldTagRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<EavFieldTag>>>(request, "actors", "actorsEavFieldTag",
                "getEavFieldTag");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<EavFieldTag>> GetEavFieldTag(GetEavFieldTagRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EavFieldTag>>>(request, "actors", "actorsEavFieldTag",
                    "getEavFieldTag");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The plural operation name getEavFieldTags differs from getEavFieldTag by one letter, and
        /// its result type is GetListResult rather than GetResult.
        /// </summary>
        public Task<Response<GetListResult<EavFieldTag>>> GetEavFieldTagsAsync(GetEavFieldTagsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<EavFieldTag>>>(request, "actors", "actorsEavFieldTag",
                "getEavFieldTags");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetListResult<EavFieldTag>> GetEavFieldTags(GetEavFieldTagsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<EavFieldTag>>>(request, "actors", "actorsEavFieldTag",
                    "getEavFieldTags");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateEavFieldTagAsync(
            UpdateEavFieldTagCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorsEavFieldTag",
                "updateEavFieldTag");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateEavFieldTag(UpdateEavFieldTagCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "actors", "actorsEavFieldTag",
                    "updateEavFieldTag");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
