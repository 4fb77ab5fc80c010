/*
 * Forwards revenue budget operations to a remote API over HTTP, each offered as a task-returning
 * method and a blocking method. Both forms of an operation post the same command or request object
 * to "pos", "revenueBudget" and one action name, and return the response deserialized to their
 * generic type. The blocking forms log any exception as a warning before rethrowing it. The task
 * forms hand back the sender's task as it is, so their failures reach the caller unlogged.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Budget.Models;
namespace Qualara.PointOfSale.Web.ServiceClients
{
    class RevenueBudgetApiServiceClient : WebClient<IRevenueBudgetApiServiceAsyncClient>, IRevenueBudgetApiServiceAsyncClient, IRevenueBudgetApiServiceClient
    {
        /// <summary>
        /// The base class receives the configuration, logger and sender; the methods reach the
        /// latter two as the inherited _httpSender and _log.
        /// </summary>
        public RevenueBudgetApiServiceClient(WebClientConfiguration config, ILog<RevenueBudgetApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Returning this means calls made through the base class's Service property land on the
        /// methods below.
        /// </summary>
        public override IRevenueBudgetApiServiceAsyncClient Service => this;

        public Task<Response<Unit>> FillRevenueBudgetByPreviousYearAmountsAsync(FillRevenueBudgetByPreviousYearAmountsCommand command) { var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "revenueBudget", "fillRevenueBudgetByPreviousYearAmounts"); responseTask.ConfigureAwait(false); return responseTask; }
        /// <summary>
        /// The bare throw rethrows the original exception with its stack trace intact, after its
        /// full text, inner exceptions included, is written at warning level.
        /// </summary>
        public Response<Unit> FillRevenueBudgetByPreviousYearAmounts(FillRevenueBudgetByPreviousYearAmountsCommand command) { try { return _httpSender.Post<Response<Unit>>(command, "pos", "revenueBudget", "fillRevenueBudgetByPreviousYearAmounts"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
        public Task<Response<Unit>> FillRevenueBudgetBySpecificAmountAsync(FillRevenueBudgetBySpecificAmountCommand command) { var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "revenueBudget", "fillRevenueBudgetBySpecificAmount"); responseTask.ConfigureAwait(false); return responseTask; }
        public Response<Unit> FillRevenueBudgetBySpecificAmount(FillRevenueBudgetBySpecificAmountCommand command) { try { return _httpSender.Post<Response<Unit>>(command, "pos", "revenueBudget", "fillRevenueBudgetBySpecificAmount"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
        /// <summary>
        /// Reads go out as POST too, with the request object as the body; the month view comes back
        /// as GetResult&lt;BudgetMonthView&gt; inside Response.
        /// </summary>
        public Task<Response<GetResult<BudgetMonthView>>> GetRevenueBudgetMonthViewAsync(GetRevenueBudgetMonthViewRequest request) { var responseTask = _httpSender.PostAsync<Response<GetResult<BudgetMonthView>>>(request, "pos", "revenueBudget", "getRevenueBudgetMonthView"); responseTask.ConfigureAwait(false); return responseTask; }
        public Response<GetResult<BudgetMonthView>> GetRevenueBudgetMonthView(GetRevenueBudgetMonthViewRequest request) { try { return _httpSender.Post<Response<GetResult<BudgetMonthView>>>(request, "pos", "revenueBudget", "getRevenueBudgetMonthView"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
        public Task<Response<GetResult<BudgetSummary>>> GetRevenueBudgetSummaryAsync(GetRevenueBudgetSummaryRequest request) { var responseTask = _httpSender.PostAsync<Response<GetResult<BudgetSummary>>>(request, "pos", "revenueBudget", "getRevenueBudgetSummary"); responseTask.ConfigureAwait(false); return responseTask; }
        public Response<GetResult<BudgetSummary>> GetRevenueBudgetSummary(GetRevenueBudgetSummaryRequest request) { try { return _httpSender.Post<Response<GetResult<BudgetSummary>>>(request, "pos", "revenueBudget", "getRevenueBudgetSummary"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
        /// <summary>
        /// Commands whose reply carries no data return Response&lt;Unit&gt;, so callers inspect
        /// only the response itself.
        /// </summary>
        public Task<Response<Unit>> UpdateRevenueBudgetEntryAsync(UpdateRevenueBudgetEntryCommand command) { var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "revenueBudget", "updateRevenueBudgetEntry"); responseTask.ConfigureAwait(false); return responseTask; }
        public Response<Unit> UpdateRevenueBudgetEntry(UpdateRevenueBudgetEntryCommand command) { try { return _httpSender.Post<Response<Unit>>(command, "pos", "revenueBudget", "updateRevenueBudgetEntry"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
    }
}
