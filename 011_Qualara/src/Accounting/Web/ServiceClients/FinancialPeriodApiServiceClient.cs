/*
 * Calls the remote accounting service's financial period operations, with one pair of methods for
 * each operation. The asynchronous method of each pair hands the request or command to the
 * injected IHttpSender through PostAsync and returns its task as is. The blocking method calls
 * Post instead, and on failure writes the exception text as a warning and rethrows. Every call
 * passes the same first two route segments, "accounting" and "financialPeriod", followed by the
 * operation's own name, and each operation has one fixed response type. The class declares no
 * fields of its own; the sender and log it uses are handed in through the constructor to the base
 * WebClient.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One object implements both the async and the blocking client interface, so a caller resolved
    /// through either interface reaches the same inherited sender and log.
    /// </summary>
    internal class FinancialPeriodApiServiceClient :
        WebClient<IFinancialPeriodApiServiceAsyncClient>,
        IFinancialPeriodApiServiceAsyncClient,
        IFinancialPeriodApiServiceClient
    {
        /// <summary>
        /// The config, typed log and sender go straight to the base WebClient; the _httpSender and
        /// _log used below are inherited from it and not declared in this class.
        /// </summary>
        public FinancialPeriodApiServiceClient(
            WebClientConfiguration config,
            ILog<FinancialPeriodApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Returns the instance itself, because this class is its own implementation of
        /// IFinancialPeriodApiServiceAsyncClient and wraps no other client.
        /// </summary>
        public override IFinancialPeriodApiServiceAsyncClient Service => this;

        /// <summary>
        /// The async variants have no catch, so a failure is not logged here and reaches the caller
        /// either from the call or from the returned task.
        /// </summary>
        public Task<Response<FinancialDateValidationResult>> CheckFinancialDateValidAsync(
            CheckFinancialDateValidRequest request)
        {
            // The three strings are passed as separate segments: area, group, then operation name.
            // Nothing in this class checks them, so they must match the names the server exposes.
            var task = _httpSender.PostAsync<Response<FinancialDateValidationResult>>(request,
                "accounting", "financialPeriod", "checkFinancialDateValid");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking counterpart of CheckFinancialDateValidAsync with the same route and response
        /// type, so the two differ only in blocking and in logging.
        /// </summary>
        public Response<FinancialDateValidationResult> CheckFinancialDateValid(
            CheckFinancialDateValidRequest request)
        {
            try
            {
                return _httpSender.Post<Response<FinancialDateValidationResult>>(request, "accounting",
                    "financialPeriod", "checkFinancialDateValid");
            }
            catch (System.Exception ex)
            {
                // ex.ToString() includes the exception type, message and stack trace, so the
                // warning keeps the full failure context rather than just the message.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so the
                // caller still sees the failure after it has been logged.
                throw;
            }
        }
        

        /// <summary>
        /// The overlap outcome arrives as a CheckPeriodOverlapsResult inside Response, posted to
        /// the checkPeriodOverlapsOtherPeriods operation.
        /// </summary>
        public Task<Response<CheckPeriodOverlapsResult>> CheckPeriodOverlapsOtherPeriodsAsync(
            CheckPeriodOverlapsOtherPeriodsRequest request)
        {
            var task = _httpSender.PostAsync<Response<CheckPeriodOverlapsResult>>(request,
                "accounting", "financialPeriod", "checkPeriodOverlapsOtherPeriods");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Same try, log and rethrow pattern as CheckFinancialDateValid, under the overlap
        /// operation's name.
        /// </summary>
        public Response<CheckPeriodOverlapsResult> CheckPeriodOverlapsOtherPeriods(
            CheckPeriodOverlapsOtherPeriodsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckPeriodOverlapsResult>>(request, "accounting",
                    "financialPeriod", "checkPeriodOverlapsOtherPeriods");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Commands use the same PostAsync path as queries; only the payload type differs. Here the
        /// response carries a bare int.
        /// </summary>
        public Task<Response<int>> CreateFinancialPeriodAsync(
            CreateFinancialPeriodCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command,
                "accounting", "financialPeriod", "createFinancialPeriod");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking create; the int result comes back inside Response exactly as the async variant
        /// delivers it.
        /// </summary>
        public Response<int> CreateFinancialPeriod(
            CreateFinancialPeriodCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "accounting",
                    "financialPeriod", "createFinancialPeriod");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Delete returns its own DeleteFinancialPeriodResult, unlike MakePeriodCurrent and
        /// MarkFinancialPeriodPartClosed, which return Unit.
        /// </summary>
        public Task<Response<DeleteFinancialPeriodResult>> DeleteFinancialPeriodAsync(
            DeleteFinancialPeriodCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteFinancialPeriodResult>>(command,
                "accounting", "financialPeriod", "deleteFinancialPeriod");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Logged and rethrown like every other blocking call in this class.
        /// </summary>
        public Response<DeleteFinancialPeriodResult> DeleteFinancialPeriod(
            DeleteFinancialPeriodCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteFinancialPeriodResult>>(command, "accounting",
                    "financialPeriod", "deleteFinancialPeriod");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// GetCurrentFinancialPeriod, GetFinancialPeriod and GetFinancialPeriodByDate all return
        /// Response&lt;GetResult&lt;FinancialPeriod&gt;&gt; and differ only in request type and
        /// operation name. A wrong operation string among them would therefore still compile and
        /// deserialize.
        /// </summary>
        public Task<Response<GetResult<FinancialPeriod>>> GetCurrentFinancialPeriodAsync(
            GetCurrentFinancialPeriodRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<FinancialPeriod>>>(request,
                "accounting", "financialPeriod", "getCurrentFinancialPeriod");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking lookup of the current period through the getCurrentFinancialPeriod route.
        /// </summary>
        public Response<GetResult<FinancialPeriod>> GetCurrentFinancialPeriod(
            GetCurrentFinancialPeriodRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<FinancialPeriod>>>(request, "accounting",
                    "financialPeriod", "getCurrentFinancialPeriod");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Same response shape as the current-period lookup, but it posts GetFinancialPeriodRequest
        /// to getFinancialPeriod.
        /// </summary>
        public Task<Response<GetResult<FinancialPeriod>>> GetFinancialPeriodAsync(
            GetFinancialPeriodRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<FinancialPeriod>>>(request,
                "accounting", "financialPeriod", "getFinancialPeriod");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of GetFinancialPeriodAsync.
        /// </summary>
        public Response<GetResult<FinancialPeriod>> GetFinancialPeriod(
            GetFinancialPeriodRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<FinancialPeriod>>>(request, "accounting",
                    "financialPeriod", "getFinancialPeriod");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Date-based lookup; the date travels inside GetFinancialPeriodByDateRequest, not in the
        /// route.
        /// </summary>
        public Task<Response<GetResult<FinancialPeriod>>> GetFinancialPeriodByDateAsync(
            GetFinancialPeriodByDateRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<FinancialPeriod>>>(request,
                "accounting", "financialPeriod", "getFinancialPeriodByDate");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the date lookup, with the same warning and rethrow on failure.
        /// </summary>
        public Response<GetResult<FinancialPeriod>> GetFinancialPeriodByDate(
            GetFinancialPeriodByDateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<FinancialPeriod>>>(request, "accounting",
                    "financialPeriod", "getFinancialPeriodByDate");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Returns one page of period parts as GetFinancialPeriodPartsPageResult; any paging
        /// parameters are carried by the request object.
        /// </summary>
        public Task<Response<GetFinancialPeriodPartsPageResult>> GetFinancialPeriodPartsPageAsync(
            GetFinancialPeriodPartsPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetFinancialPeriodPartsPageResult>>(request,
                "accounting", "financialPeriod", "getFinancialPeriodPartsPage");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking page fetch under the same operation name.
        /// </summary>
        public Response<GetFinancialPeriodPartsPageResult> GetFinancialPeriodPartsPage(
            GetFinancialPeriodPartsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetFinancialPeriodPartsPageResult>>(request, "accounting",
                    "financialPeriod", "getFinancialPeriodPartsPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Unlike the single lookups, this returns a ResponseList of KeyedResult entries, each
        /// pairing an int key with a FinancialPeriod.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, FinancialPeriod>>> GetFinancialPeriodsAsync(
            GetFinancialPeriodsRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, FinancialPeriod>>>(request,
                "accounting", "financialPeriod", "getFinancialPeriods");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking list fetch; a failure is logged once here and then rethrown.
        /// </summary>
        public ResponseList<KeyedResult<int, FinancialPeriod>> GetFinancialPeriods(
            GetFinancialPeriodsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, FinancialPeriod>>>(request, "accounting",
                    "financialPeriod", "getFinancialPeriods");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Here Response wraps an IList&lt;FinancialPeriodPart&gt; directly instead of a dedicated
        /// result type.
        /// </summary>
        public Task<Response<IList<FinancialPeriodPart>>> GetOpenFinancialPeriodPartsAsync(
            GetOpenFinancialPeriodPartsRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<FinancialPeriodPart>>>(request,
                "accounting", "financialPeriod", "getOpenFinancialPeriodParts");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the open-parts lookup.
        /// </summary>
        public Response<IList<FinancialPeriodPart>> GetOpenFinancialPeriodParts(
            GetOpenFinancialPeriodPartsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<FinancialPeriodPart>>>(request, "accounting",
                    "financialPeriod", "getOpenFinancialPeriodParts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Unit as the payload type means the Response carries no result value, only the response
        /// wrapper itself.
        /// </summary>
        public Task<Response<Unit>> MakePeriodCurrentAsync(
            MakePeriodCurrentCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command,
                "accounting", "financialPeriod", "makePeriodCurrent");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of MakePeriodCurrentAsync with the same route.
        /// </summary>
        public Response<Unit> MakePeriodCurrent(
            MakePeriodCurrentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting",
                    "financialPeriod", "makePeriodCurrent");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Posts the close command for a period part; like MakePeriodCurrent, it returns
        /// Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<Unit>> MarkFinancialPeriodPartClosedAsync(
            MarkFinancialPeriodPartClosedCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command,
                "accounting", "financialPeriod", "markFinancialPeriodPartClosed");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking close call.
        /// </summary>
        public Response<Unit> MarkFinancialPeriodPartClosed(
            MarkFinancialPeriodPartClosedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting",
                    "financialPeriod", "markFinancialPeriodPartClosed");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Update returns an UpdateFinancialPeriodResult, unlike the Unit-returning commands.
        /// </summary>
        public Task<Response<UpdateFinancialPeriodResult>> UpdateFinancialPeriodAsync(
            UpdateFinancialPeriodCommand command)
        {
            var task = _httpSender.PostAsync<Response<UpdateFinancialPeriodResult>>(command,
                "accounting", "financialPeriod", "updateFinancialPeriod");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking update; it shares its route and response type with UpdateFinancialPeriodAsync.
        /// </summary>
        public Response<UpdateFinancialPeriodResult> UpdateFinancialPeriod(
            UpdateFinancialPeriodCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateFinancialPeriodResult>>(command, "accounting",
                    "financialPeriod", "updateFinancialPeriod");
            }
            catch (System.Exception ex)
            {
                // Logging before rethrowing keeps a record even if a caller higher up swallows the
                // exception.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
