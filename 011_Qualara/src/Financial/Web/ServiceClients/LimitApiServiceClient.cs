/*
 * Forwards limit operations to a remote financial service through the injected HTTP sender,
 * posting each command or request to ("financial", "limit", operation name). Each operation has an
 * async method that returns the sender's task directly and a blocking method that logs any
 * exception as a warning before rethrowing it. Several commands reply with Response<Unit>.
 * Creation returns an int, the uniqueness check returns a bool, and the level query returns a
 * read-only list of limits.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// One object serves both the async and the blocking limit interfaces.
    /// </summary>
    internal class LimitApiServiceClient : WebClient<ILimitApiServiceAsyncClient>, ILimitApiServiceAsyncClient, ILimitApiServiceClient
    {
        public LimitApiServiceClient(WebClientConfiguration config, ILog<LimitApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this makes the base class's Service reach the async methods below.
        /// </summary>
        public override ILimitApiServiceAsyncClient Service => this;

        /// <summary>
        /// Changing a level relation replies with Response&lt;Unit&gt;, so the caller has only the
        /// wrapper itself to inspect.
        /// </summary>
        public Task<Response<Unit>> ChangeLimitLevelRelationAsync(ChangeLimitLevelRelationCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "limit", "changeLimitLevelRelation");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocking twin: a failure is logged with its full text at warning level and then rethrown
        /// with its stack trace intact.
        /// </summary>
        public Response<Unit> ChangeLimitLevelRelation(ChangeLimitLevelRelationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "limit", "changeLimitLevelRelation");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Copying limit state onto child levels is a single post; any per-level work happens on
        /// the service, not in this client.
        /// </summary>
        public Task<Response<Unit>> CopyLimitsStateOnChildLevelsAsync(CopyLimitsStateOnChildLevelsCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "limit", "copyLimitsStateOnChildLevels");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> CopyLimitsStateOnChildLevels(CopyLimitsStateOnChildLevelsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "limit", "copyLimitsStateOnChildLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creation replies with Response&lt;int&gt;; the int is whatever the service returns,
        /// passed through unchanged.
        /// </summary>
        public Task<Response<int>> CreateLimitAsync(CreateLimitCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "financial", "limit", "createLimit");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<int> CreateLimit(CreateLimitCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "financial", "limit", "createLimit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Deletion is sent with POST like every other limit operation, not with a separate HTTP
        /// verb.
        /// </summary>
        public Task<Response<Unit>> DeleteLimitAsync(DeleteLimitCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "limit", "deleteLimit");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> DeleteLimit(DeleteLimitCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "limit", "deleteLimit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// A single-limit read returns GetResult&lt;Limit&gt;, while GetLimitsForLevelAsync below
        /// returns a plain read-only list.
        /// </summary>
        public Task<Response<GetResult<Limit>>> GetLimitAsync(GetLimitRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<Limit>>>(request, "financial", "limit", "getLimit");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The blocking form returns the same wrapper type; a missing limit is not turned into an
        /// exception here.
        /// </summary>
        public Response<GetResult<Limit>> GetLimit(GetLimitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Limit>>>(request, "financial", "limit", "getLimit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The list type here is IReadOnlyList&lt;Limit&gt;, unlike the IList&lt;Dispatch&gt; used
        /// by the dispatch client, so the deserialization target differs between the two.
        /// </summary>
        public Task<Response<IReadOnlyList<Limit>>> GetLimitsForLevelAsync(GetLimitsForLevelRequest request)
        {
            var response = _httpSender.PostAsync<Response<IReadOnlyList<Limit>>>(request, "financial", "limit", "getLimitsForLevel");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IReadOnlyList<Limit>> GetLimitsForLevel(GetLimitsForLevelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<Limit>>>(request, "financial", "limit", "getLimitsForLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The uniqueness check is evaluated by the service; this method only relays the bool
        /// inside the response.
        /// </summary>
        public Task<Response<bool>> IsLimitSystemNameUniqueAsync(IsLimitSystemNameUniqueRequest request)
        {
            var response = _httpSender.PostAsync<Response<bool>>(request, "financial", "limit", "isLimitSystemNameUnique");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<bool> IsLimitSystemNameUnique(IsLimitSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "financial", "limit", "isLimitSystemNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The requested order of limits on a level is carried entirely in the command; the reply
        /// is Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<Unit>> OrderLimitsOnLevelAsync(OrderLimitsOnLevelCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "limit", "orderLimitsOnLevel");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> OrderLimitsOnLevel(OrderLimitsOnLevelCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "limit", "orderLimitsOnLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates go to the updateLimit operation; unlike createLimit, the reply is
        /// Response&lt;Unit&gt; rather than an int.
        /// </summary>
        public Task<Response<Unit>> UpdateLimitAsync(UpdateLimitCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "financial", "limit", "updateLimit");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// As in the other blocking methods, an exception is never swallowed here, only logged and
        /// rethrown.
        /// </summary>
        public Response<Unit> UpdateLimit(UpdateLimitCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "limit", "updateLimit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
