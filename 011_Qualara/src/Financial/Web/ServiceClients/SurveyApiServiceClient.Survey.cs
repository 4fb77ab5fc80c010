/*
 * Gives the financial service's survey operations a typed client with create, delete, single read,
 * paged read and update. Each comes as a task-returning Async method that passes the sender's task
 * straight back and a blocking method that logs any exception as a warning and rethrows it. Every
 * call POSTs to "financial" and "survey" plus a camelCase operation name; the Service override
 * returns this instance so the base's async interface uses these methods.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class SurveyApiServiceClient : WebClient<ISurveyApiServiceAsyncClient>, ISurveyApiServiceAsyncClient, ISurveyApiServiceClient
    {
        /// <summary>
        /// Adds nothing to construction; config, log and sender are handed to WebClient, which
        /// supplies the members used below.
        /// </summary>
        public SurveyApiServiceClient(WebClientConfiguration config, ILog<SurveyApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ISurveyApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<CreateResult>> CreateSurveyAsync(CreateSurveyCommand command)
        {
            // Creation answers with a CreateResult rather than the bare int the shipping and
            // supplier clients use.
            var response = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "survey", "createSurvey");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<CreateResult> CreateSurvey(CreateSurveyCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "financial", "survey", "createSurvey");
            }
            catch (Exception exc)
            {
                // The warning records the whole exception text; throw without an argument keeps
                // the original stack for the caller.
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<DeleteResultCode>> DeleteSurveyAsync(DeleteSurveyCommand command)
        {
            // Delete reports a DeleteResultCode, not Unit, so a survey delete has a result to
            // check beyond the Response itself.
            var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "financial", "survey", "deleteSurvey");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<DeleteResultCode> DeleteSurvey(DeleteSurveyCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "financial", "survey", "deleteSurvey");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<Survey>>> GetSurveyAsync(GetSurveyRequest request)
        {
            // One survey comes wrapped in GetResult, the same shape the other clients use for
            // single reads.
            var response = _httpSender.PostAsync<Response<GetResult<Survey>>>(request, "financial", "survey", "getSurvey");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<Survey>> GetSurvey(GetSurveyRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Survey>>>(request, "financial", "survey", "getSurvey");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<SurveyPagedResult>> GetSurveyPageAsync(GetSurveyPageRequest request)
        {
            // Paging values travel only inside the request; the page comes back as one
            // SurveyPagedResult.
            var response = _httpSender.PostAsync<Response<SurveyPagedResult>>(request, "financial", "survey", "getSurveyPage");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<SurveyPagedResult> GetSurveyPage(GetSurveyPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SurveyPagedResult>>(request, "financial", "survey", "getSurveyPage");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateSurveyAsync(UpdateSurveyCommand command)
        {
            // Update returns Unit, leaving nothing but the Response for the caller to read.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "survey", "updateSurvey");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> UpdateSurvey(UpdateSurveyCommand command)
        {
            try
            {
                // Blocking counterpart of UpdateSurveyAsync; a failure is logged, then rethrown.
                return _httpSender.Post<Response<Unit>>(command, "financial", "survey", "updateSurvey");
            }
            catch (Exception exc)
            {
                _log.Warn(exc.ToString());
                throw;
            }
        }
    }
}
