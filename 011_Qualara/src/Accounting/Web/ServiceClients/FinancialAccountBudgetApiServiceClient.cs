/*
 * Calls the remote financial-account budget operations of the accounting service: filling a year's
 * budget, reading a summary or one account's view, and updating a single entry. Each operation has
 * a synchronous method and a Task-returning one. Both post to the same "accounting",
 * "financialAccountBudget" route, followed by the operation's camel-cased name. Only the
 * synchronous methods log and rethrow failures.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Implements both client interfaces itself, so one instance answers synchronous and
    /// asynchronous calls.
    /// </summary>
    internal class FinancialAccountBudgetApiServiceClient : WebClient<IFinancialAccountBudgetApiServiceAsyncClient>, IFinancialAccountBudgetApiServiceAsyncClient, IFinancialAccountBudgetApiServiceClient
    {
        public FinancialAccountBudgetApiServiceClient(WebClientConfiguration config, ILog<FinancialAccountBudgetApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }
    
        /// <summary>
        /// Service returns this same object, typed as the asynchronous interface the base class is
        /// parameterised with.
        /// </summary>
        public override IFinancialAccountBudgetApiServiceAsyncClient Service => this;

        /// <summary>
        /// Sets the quarterly budget amounts for a specific account and fiscal year.
        /// </summary>
        public Task<Response<FillFinancialAccountBudgetResult>> FillFinancialAccountBudgetAsync(FillFinancialAccountBudgetCommand command)
        { 
            // The route follows the method name. FillFinancialAccountBudgetAsync posts to
            // "accounting", "financialAccountBudget", "fillFinancialAccountBudget", and its
            // synchronous twin below must use the same three strings.
            var task = _httpSender.PostAsync<Response<FillFinancialAccountBudgetResult>>(command, "accounting", "financialAccountBudget", "fillFinancialAccountBudget");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Sets the quarterly budget amounts for a specific account and fiscal year.
        /// </summary>
        public Response<FillFinancialAccountBudgetResult> FillFinancialAccountBudget(FillFinancialAccountBudgetCommand command)
        {
            try
            {
                // Unlike the entry update, filling returns a FillFinancialAccountBudgetResult
                // rather than Unit, so the reply must decode into that type.
                return _httpSender.Post<Response<FillFinancialAccountBudgetResult>>(command, "accounting", "financialAccountBudget", "fillFinancialAccountBudget");
            }
            catch (Exception e)
            {
                // Logs the full exception text as a warning, then the bare throw rethrows the same
                // exception with its stack trace intact.
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Retrieves a budget summary (sum of debit/credit per account) for a specific fiscal year.
        /// </summary>
        public Task<Response<GetResult<FinancialAccountBudgetSummary>>> GetFinancialAccountBudgetSummaryAsync(GetFinancialAccountBudgetSummaryRequest request)
        { 
            // The task is returned unawaited. A failed post is neither caught nor logged here and
            // surfaces only to the awaiting caller.
            var task = _httpSender.PostAsync<Response<GetResult<FinancialAccountBudgetSummary>>>(request, "accounting", "financialAccountBudget", "getFinancialAccountBudgetSummary");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Retrieves a budget summary (sum of debit/credit per account) for a specific fiscal year.
        /// </summary>
        public Response<GetResult<FinancialAccountBudgetSummary>> GetFinancialAccountBudgetSummary(GetFinancialAccountBudgetSummaryRequest request)
        {
            try
            {
                // Summary and view are single objects wrapped in GetResult inside the Response
                // envelope, unlike the fill command's own result type.
                return _httpSender.Post<Response<GetResult<FinancialAccountBudgetSummary>>>(request, "accounting", "financialAccountBudget", "getFinancialAccountBudgetSummary");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Retrieves the quarterly budget details for a specific account within a fiscal year.
        /// </summary>
        public Task<Response<GetResult<FinancialAccountBudgetView>>> GetFinancialAccountBudgetViewAsync(GetFinancialAccountBudgetViewRequest request)
        { 
            var task = _httpSender.PostAsync<Response<GetResult<FinancialAccountBudgetView>>>(request, "accounting", "financialAccountBudget", "getFinancialAccountBudgetView");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Retrieves the quarterly budget details for a specific account within a fiscal year.
        /// </summary>
        public Response<GetResult<FinancialAccountBudgetView>> GetFinancialAccountBudgetView(GetFinancialAccountBudgetViewRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<FinancialAccountBudgetView>>>(request, "accounting", "financialAccountBudget", "getFinancialAccountBudgetView");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// The reply carries no data beyond the Response envelope, so the type argument is Unit.
        /// </summary>
        public Task<Response<Unit>> UpdateFinancialAccountBudgetEntryAsync(UpdateFinancialAccountBudgetEntryCommand command)
        { 
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "financialAccountBudget", "updateFinancialAccountBudgetEntry");
            task.ConfigureAwait(false);
            return task;
        }
        
        public Response<Unit> UpdateFinancialAccountBudgetEntry(UpdateFinancialAccountBudgetEntryCommand command)
        {
            try
            {
                // Posts synchronously to "updateFinancialAccountBudgetEntry" and passes the
                // sender's decoded reply back unchanged.
                return _httpSender.Post<Response<Unit>>(command, "accounting", "financialAccountBudget", "updateFinancialAccountBudgetEntry");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
