/*
 * Sends survey type operations to a remote financial service through an HTTP sender, and offers
 * each operation twice: an async method that hands back the sender's task, and a blocking method
 * that wraps the same call. Both forms of an operation pass the same request object and the same
 * three route strings to the sender inherited from the base class, so they reach the same endpoint
 * and deserialize into the same Response<T> type. Only the blocking forms catch exceptions; they
 * log the full exception text as a warning and rethrow it unchanged. Every operation, reads
 * included, goes through a POST-style sender call.
 */
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using System;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Exceptions;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// One object serves as both the async and the blocking client, and it is also the WebClient
    /// base's service type, so a single instance covers all three roles.
    /// </summary>
    internal class SurveyTypeApiServiceClient : WebClient<ISurveyTypeApiServiceAsyncClient>, ISurveyTypeApiServiceAsyncClient, ISurveyTypeApiServiceClient
    {
       /// <summary>
       /// Holds no state of its own: configuration, logger and sender all go to the base
       /// constructor, which supplies the _httpSender and _log members that every method below
       /// uses.
       /// </summary>
       public SurveyTypeApiServiceClient(WebClientConfiguration config, ILog<SurveyTypeApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

       /// <summary>
       /// Returns the instance itself, so anything reached through Service runs these same methods
       /// on the same sender.
       /// </summary>
       public override ISurveyTypeApiServiceAsyncClient Service
       {
            get { return this; }
       }

        #region ISurveyTypeApiServiceAsyncClient

       /// <summary>
       /// The task from the sender is returned without being awaited here. Failures carried by that
       /// task reach the caller when it awaits, and this method does not log them, unlike its
       /// blocking twin.
       /// </summary>
       public Task<Response<bool>> CheckSurveyTypeSystemNameUniqueAsync(CheckSurveyTypeSystemNameUniqueRequest request)
       {
            // The three strings name the route; each blocking twin below repeats them exactly, and
            // changing one without the other would send the two forms to different endpoints.
            var response = _httpSender.PostAsync<Response<bool>>(request, "financial", "surveyType", "checkSurveyTypeSystemNameUnique");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion ISurveyTypeApiServiceAsyncClient

        #region ISurveyTypeApiServiceClient

       /// <summary>
       /// Blocking counterpart of the async method above: same request, same route, same
       /// Response&lt;bool&gt; result type.
       /// </summary>
       public Response<bool> CheckSurveyTypeSystemNameUnique(CheckSurveyTypeSystemNameUniqueRequest request)
       {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "financial", "surveyType", "checkSurveyTypeSystemNameUnique");
            }
            catch (Exception ex)
            {
                // ToString gives the exception type, message, inner exceptions and stack trace, so
                // the warning keeps the full failure detail.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers see the sender's failure rather than one raised here.
                throw;
            }
        }

        #endregion ISurveyTypeApiServiceClient

        #region ISurveyTypeApiServiceAsyncClient

       /// <summary>
       /// Commands travel the same way as requests: they are posted as the body and answered with a
       /// Response wrapper, here carrying a CreateResult.
       /// </summary>
       public Task<Response<CreateResult>> CreateSurveyTypeAsync(CreateSurveyTypeCommand command)
       {
            var response = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "surveyType", "createSurveyType");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion ISurveyTypeApiServiceAsyncClient

        #region ISurveyTypeApiServiceClient

       /// <summary>
       /// Same create call as the async form, but it blocks until the sender returns, and it logs
       /// and rethrows on any exception.
       /// </summary>
       public Response<CreateResult> CreateSurveyType(CreateSurveyTypeCommand command)
       {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "financial", "surveyType", "createSurveyType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion ISurveyTypeApiServiceClient

        #region ISurveyTypeApiServiceAsyncClient

       /// <summary>
       /// The result type is DeleteSurveyTypeResult instead of a plain flag, so callers read the
       /// outcome from that object inside the Response.
       /// </summary>
       public Task<Response<DeleteSurveyTypeResult>> DeleteSurveyTypeAsync(DeleteSurveyTypeCommand command)
       {
            var response = _httpSender.PostAsync<Response<DeleteSurveyTypeResult>>(command, "financial", "surveyType", "deleteSurveyType");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion ISurveyTypeApiServiceAsyncClient

        #region ISurveyTypeApiServiceClient

       /// <summary>
       /// Blocking delete; a failure is logged as a warning before it propagates, so the caller
       /// still has to handle it.
       /// </summary>
       public Response<DeleteSurveyTypeResult> DeleteSurveyType(DeleteSurveyTypeCommand command)
       {
            try
            {
                return _httpSender.Post<Response<DeleteSurveyTypeResult>>(command, "financial", "surveyType", "deleteSurveyType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion ISurveyTypeApiServiceClient

        #region ISurveyTypeApiServiceAsyncClient

       /// <summary>
       /// A single-item read wraps SurveyType in GetResult inside Response, and it is sent as a
       /// POST like every other operation here.
       /// </summary>
       public Task<Response<GetResult<SurveyType>>> GetSurveyTypeAsync(GetSurveyTypeRequest request)
       {
            var response = _httpSender.PostAsync<Response<GetResult<SurveyType>>>(request, "financial", "surveyType", "getSurveyType");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion ISurveyTypeApiServiceAsyncClient

        #region ISurveyTypeApiServiceClient

       public Response<GetResult<SurveyType>> GetSurveyType(GetSurveyTypeRequest request)
       {
            try
            {
                return _httpSender.Post<Response<GetResult<SurveyType>>>(request, "financial", "surveyType", "getSurveyType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion ISurveyTypeApiServiceClient

        #region ISurveyTypeApiServiceAsyncClient

       /// <summary>
       /// Uses the same surveyType route group but returns a SurveyLayout rather than a SurveyType.
       /// </summary>
       public Task<Response<GetResult<SurveyLayout>>> GetSurveyTypeLayoutAsync(GetSurveyTypeLayoutRequest request)
       {
            var response = _httpSender.PostAsync<Response<GetResult<SurveyLayout>>>(request, "financial", "surveyType", "getSurveyTypeLayout");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion ISurveyTypeApiServiceAsyncClient

        #region ISurveyTypeApiServiceClient

       /// <summary>
       /// Blocking layout read with the same GetResult&lt;SurveyLayout&gt; result type as the async
       /// form.
       /// </summary>
       public Response<GetResult<SurveyLayout>> GetSurveyTypeLayout(GetSurveyTypeLayoutRequest request)
       {
            try
            {
                return _httpSender.Post<Response<GetResult<SurveyLayout>>>(request, "financial", "surveyType", "getSurveyTypeLayout");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion ISurveyTypeApiServiceClient

        #region ISurveyTypeApiServiceAsyncClient

       /// <summary>
       /// Paging input travels in the request body, and the reply is deserialized as a
       /// SurveyTypePagedResult.
       /// </summary>
       public Task<Response<SurveyTypePagedResult>> GetSurveyTypePageAsync(GetSurveyTypePageRequest request)
       {
            var response = _httpSender.PostAsync<Response<SurveyTypePagedResult>>(request, "financial", "surveyType", "getSurveyTypePage");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion ISurveyTypeApiServiceAsyncClient

        #region ISurveyTypeApiServiceClient

       public Response<SurveyTypePagedResult> GetSurveyTypePage(GetSurveyTypePageRequest request)
       {
            try
            {
                return _httpSender.Post<Response<SurveyTypePagedResult>>(request, "financial", "surveyType", "getSurveyTypePage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion ISurveyTypeApiServiceClient

        #region ISurveyTypeApiServiceAsyncClient

       /// <summary>
       /// Returns the list wrapped in GetListResult, which differs from the raw List that
       /// LookupSurveyType returns.
       /// </summary>
       public Task<Response<GetListResult<SurveyType>>> GetSurveyTypesAsync(GetSurveyTypesRequest request)
       {
            var response = _httpSender.PostAsync<Response<GetListResult<SurveyType>>>(request, "financial", "surveyType", "getSurveyTypes");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion ISurveyTypeApiServiceAsyncClient

        #region ISurveyTypeApiServiceClient

       public Response<GetListResult<SurveyType>> GetSurveyTypes(GetSurveyTypesRequest request)
       {
            try
            {
                return _httpSender.Post<Response<GetListResult<SurveyType>>>(request, "financial", "surveyType", "getSurveyTypes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion ISurveyTypeApiServiceClient

        #region ISurveyTypeApiServiceAsyncClient

       /// <summary>
       /// Each entry in the returned list is a KeyedResult with an int key paired with a
       /// SurveyType, so callers can match results back to the ids they asked for.
       /// </summary>
       public Task<Response<IReadOnlyList<KeyedResult<int, SurveyType>>>> GetSurveyTypesByIdsAsync(GetSurveyTypesByIdsRequest request)
       {
            var response = _httpSender.PostAsync<Response<IReadOnlyList<KeyedResult<int, SurveyType>>>>(request, "financial", "surveyType", "getSurveyTypesByIds");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion ISurveyTypeApiServiceAsyncClient

        #region ISurveyTypeApiServiceClient

       public Response<IReadOnlyList<KeyedResult<int, SurveyType>>> GetSurveyTypesByIds(GetSurveyTypesByIdsRequest request)
       {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<KeyedResult<int, SurveyType>>>>(request, "financial", "surveyType", "getSurveyTypesByIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion ISurveyTypeApiServiceClient

        #region ISurveyTypeApiServiceAsyncClient

       /// <summary>
       /// Unlike GetSurveyTypes, the payload is a bare List&lt;SurveyType&gt; with no GetListResult
       /// wrapper.
       /// </summary>
       public Task<Response<List<SurveyType>>> LookupSurveyTypeAsync(LookupSurveyTypeRequest request)
       {
            var response = _httpSender.PostAsync<Response<List<SurveyType>>>(request, "financial", "surveyType", "lookupSurveyType");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion ISurveyTypeApiServiceAsyncClient

        #region ISurveyTypeApiServiceClient

       public Response<List<SurveyType>> LookupSurveyType(LookupSurveyTypeRequest request)
       {
            try
            {
                return _httpSender.Post<Response<List<SurveyType>>>(request, "financial", "surveyType", "lookupSurveyType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion ISurveyTypeApiServiceClient

        #region ISurveyTypeApiServiceAsyncClient

       /// <summary>
       /// The result type is Response&lt;Unit&gt;, so the reply carries no survey type data, only
       /// the Response wrapper.
       /// </summary>
       public Task<Response<Unit>> UpdateSurveyTypeAsync(UpdateSurveyTypeCommand command)
       {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "surveyType", "updateSurveyType");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion ISurveyTypeApiServiceAsyncClient

        #region ISurveyTypeApiServiceClient

       /// <summary>
       /// Blocking update; like every blocking method here it logs and rethrows rather than
       /// swallowing the exception.
       /// </summary>
       public Response<Unit> UpdateSurveyType(UpdateSurveyTypeCommand command)
       {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "surveyType", "updateSurveyType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion ISurveyTypeApiServiceClient
    }
}
