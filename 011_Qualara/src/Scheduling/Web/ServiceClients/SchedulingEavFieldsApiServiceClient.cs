/*
 * Sends EAV field operations for scheduling to the remote service as POSTs under the
 * "schedulingEavFields" route: creating a field, reading fields, reading field types and updating
 * a field. Each operation is exposed twice. The async method passes the sender's task straight
 * back without logging. The sync method catches any exception, writes it as a warning and rethrows
 * it. The instance returns itself as its async Service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
    internal class SchedulingEavFieldsApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<ISchedulingEavFieldsApiServiceAsyncClient>, ISchedulingEavFieldsApiServiceAsyncClient, ISchedulingEavFieldsApiServiceClient
    {
        public SchedulingEavFieldsApiServiceClient(WebClientConfiguration config, ILog<SchedulingEavFieldsApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }


        /// <summary>
        /// Service returns this instance, so the base class and its callers use these same methods
        /// for the async interface.
        /// </summary>
        public override ISchedulingEavFieldsApiServiceAsyncClient Service => this;


        /// <summary>
        /// Create yields a plain Response&lt;int&gt; instead of the CreateResult used by the tag
        /// client, so callers read a bare integer from the response.
        /// </summary>
        public Task<Response<int>> CreateEavFieldAsync(CreateEavFieldCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "scheduling", "schedulingEavFields", "createEavField");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<int> CreateEavField(CreateEavFieldCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "scheduling", "schedulingEavFields", "createEavField");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fields come back as IList&lt;IDataField&gt;, a list of interface-typed items, so turning
        /// the response into concrete field objects is left to the sender's deserialization.
        /// </summary>
        public Task<Response<IList<IDataField>>> GetEavFieldsAsync(GetEavFieldsRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<IDataField>>>(request, "scheduling", "schedulingEavFields", "getEavFields");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IList<IDataField>> GetEavFields(GetEavFieldsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<IDataField>>>(request, "scheduling", "schedulingEavFields", "getEavFields");
            }
            catch (Exception ex)
            {
                // Logging here records the failure once at warning level, and the bare throw keeps
                // the exception's original stack for the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Field types have their own request type and their own "getEavFieldTypes" operation,
        /// separate from the fields themselves.
        /// </summary>
        public Task<Response<IList<EavFieldType>>> GetEavFieldTypesAsync(GetEavFieldTypesRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<EavFieldType>>>(request, "scheduling", "schedulingEavFields", "getEavFieldTypes");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IList<EavFieldType>> GetEavFieldTypes(GetEavFieldTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<EavFieldType>>>(request, "scheduling", "schedulingEavFields", "getEavFieldTypes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateEavFieldAsync(UpdateEavFieldCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "schedulingEavFields", "updateEavField");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> UpdateEavField(UpdateEavFieldCommand command)
        {
            try
            {
                // Update returns Response<Unit>, so a caller learns only whether the call
                // succeeded and gets no data back.
                return _httpSender.Post<Response<Unit>>(command, "scheduling", "schedulingEavFields", "updateEavField");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
