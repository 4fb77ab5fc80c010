/*
 * Exposes the financial EAV field tag operations (create, delete, get one, get many and update) as
 * remote calls. Each operation comes in an async form that hands back the sender's task and a
 * blocking form that logs failures before rethrowing them. Every call POSTs its command or request
 * object through _httpSender, with "financial" and "financialEavFieldTag" as the first two route
 * strings and the operation name as the third, so both forms of an operation reach the same
 * endpoint. The class serves as both the async and the sync client interface and returns itself as
 * the base client's Service.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFieldTags;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Implements both client interfaces itself, so one instance answers callers of either the
    /// task-returning methods or the blocking ones.
    /// </summary>
    internal class FinancialEavFieldTagApiServiceClient : WebClient<IFinancialEavFieldTagApiServiceAsyncClient>,
        IFinancialEavFieldTagApiServiceAsyncClient, IFinancialEavFieldTagApiServiceClient
    {
        public FinancialEavFieldTagApiServiceClient(WebClientConfiguration config, ILog<FinancialEavFieldTagApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance, so the async interface that the base WebClient is typed on is
        /// served by this same object.
        /// </summary>
        public override IFinancialEavFieldTagApiServiceAsyncClient Service => this;

        public Task<Response<CreateResult>> CreateEavFieldTagAsync(CreateEavFieldTagCommand command)
        {
            // The sender's task is returned unawaited, so a failed request surfaces to whoever
            // awaits it and is not logged here, unlike in CreateEavFieldTag.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "financialEavFieldTag", "createEavFieldTag");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateEavFieldTag(CreateEavFieldTagCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "financial", "financialEavFieldTag", "createEavFieldTag");
            }
            catch (Exception ex)
            {
                // ex.ToString() carries the type, message, stack trace and any inner exceptions
                // into the warning. The bare throw then rethrows the original exception with its
                // stack intact, so callers still see the failure.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> DeleteEavFieldTagAsync(DeleteEavFieldTagCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "financialEavFieldTag", "deleteEavFieldTag");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> DeleteEavFieldTag(DeleteEavFieldTagCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "financialEavFieldTag", "deleteEavFieldTag");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<EavFieldTag>>> GetEavFieldTagAsync(GetEavFieldTagRequest request)
        {
            // Fetches a single tag wrapped in GetResult, while GetEavFieldTagsAsync below uses the
            // same route pattern but returns a GetListResult for many tags.
            var task = _httpSender.PostAsync<Response<GetResult<EavFieldTag>>>(request, "financial", "financialEavFieldTag", "getEavFieldTag");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<EavFieldTag>> GetEavFieldTag(GetEavFieldTagRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EavFieldTag>>>(request, "financial", "financialEavFieldTag", "getEavFieldTag");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetListResult<EavFieldTag>>> GetEavFieldTagsAsync(GetEavFieldTagsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<EavFieldTag>>>(request, "financial", "financialEavFieldTag", "getEavFieldTags");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetListResult<EavFieldTag>> GetEavFieldTags(GetEavFieldTagsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<EavFieldTag>>>(request, "financial", "financialEavFieldTag", "getEavFieldTags");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateEavFieldTagAsync(UpdateEavFieldTagCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "financialEavFieldTag", "updateEavFieldTag");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateEavFieldTag(UpdateEavFieldTagCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "financialEavFieldTag", "updateEavFieldTag");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
