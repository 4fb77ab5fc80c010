/*
 * Exposes remote operations for actor EAV fields: creating a field, listing fields, listing field
 * types and updating a field. Each operation is a pair: an Async method that returns the sender's
 * task unchanged, and a blocking method that posts the same request to the same route, logs any
 * exception as a warning and rethrows it. All calls share the route segments "actors" and
 * "actorsEavFields" plus an operation name. Service returns this, so the instance doubles as its
 * own async client.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.EavFields.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
    internal class ActorsEavFieldsApiServiceClient :
        WebClient<IActorsEavFieldsApiServiceAsyncClient>,
        IActorsEavFieldsApiServiceAsyncClient,
        IActorsEavFieldsApiServiceClient
    {
        public ActorsEavFieldsApiServiceClient(WebClientConfiguration config,
            ILog<ActorsEavFieldsApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
        {
            // no-op: base handles config, logging and http sender
        }

        public override IActorsEavFieldsApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// Creation answers with Response&lt;int&gt;, a bare integer payload, unlike the tag
        /// client, whose create returns a CreateResult.
        /// </summary>
        public Task<Response<int>> CreateEavFieldAsync(CreateEavFieldCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "actors", "actorsEavFields", "createEavField");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<int> CreateEavField(CreateEavFieldCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "actors", "actorsEavFields", "createEavField");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The list is typed by the IDataField interface, so callers see the fields only through
        /// that interface.
        /// </summary>
        public Task<Response<IList<IDataField>>> GetEavFieldsAsync(GetEavFieldsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<IDataField>>>(request, "actors", "actorsEavFields", "getEavFields");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<IDataField>> GetEavFields(GetEavFieldsRequest request)
        {
            try
            {
                // The sync twin passes the same arguments as GetEavFieldsAsync, and changing the
                // route in one without the other would send the two forms to different endpoints.
                return _httpSender.Post<Response<IList<IDataField>>>(request, "actors", "actorsEavFields", "getEavFields");
            }
            catch (System.Exception e)
            {
                // Logging and then rethrowing leaves the error visible both in the log and to the
                // caller, and throw; keeps the original stack.
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<IList<EavFieldType>>> GetEavFieldTypesAsync(GetEavFieldTypesRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<EavFieldType>>>(request, "actors", "actorsEavFields", "getEavFieldTypes");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<EavFieldType>> GetEavFieldTypes(GetEavFieldTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<EavFieldType>>>(request, "actors", "actorsEavFields", "getEavFieldTypes");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateEavFieldAsync(UpdateEavFieldCommand command)
        {
            // Update returns Response<Unit>, so callers get only the wrapper to check, with no
            // data payload.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actorsEavFields", "updateEavField");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateEavField(UpdateEavFieldCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "actors", "actorsEavFields", "updateEavField");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
