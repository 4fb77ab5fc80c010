/*
 * Exposes the remote financial-entry operations of the accounting service as typed calls, each
 * available as a synchronous method and as a Task-returning method. Every call posts its request
 * or command through the inherited HTTP sender to "accounting", "financialEntry" plus an operation
 * name, and returns the decoded Response envelope. The operations cover VAT type changes and
 * clearing, period checks, entry lookups as full lists or pages, balances, due dates and VAT
 * settlement. Only the synchronous methods catch, log and rethrow failures; the asynchronous ones
 * leave error handling to whoever awaits the task.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One instance serves both the synchronous and asynchronous interfaces. The route strings
    /// below are the only link between each method and its server operation.
    /// </summary>
    internal class FinancialEntryApiServiceClient : WebClient<IFinancialEntryApiServiceAsyncClient>, IFinancialEntryApiServiceAsyncClient, IFinancialEntryApiServiceClient
    {
        public FinancialEntryApiServiceClient(WebClientConfiguration config, ILog<FinancialEntryApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }
    
        /// <summary>
        /// Service hands the base class this same object as its asynchronous interface.
        /// </summary>
        public override IFinancialEntryApiServiceAsyncClient Service => this;

        /// <summary>
        /// ClearFinancialEntryVatType below decodes its reply into this same
        /// ChangeFinancialEntryVatTypeResult type, so a change to that type affects both
        /// operations.
        /// </summary>
        public Task<Response<ChangeFinancialEntryVatTypeResult>> ChangeFinancialEntryVatTypeAsync(ChangeFinancialEntryVatTypeCommand command)
        { 
            var task = _httpSender.PostAsync<Response<ChangeFinancialEntryVatTypeResult>>(command, "accounting", "financialEntry", "changeFinancialEntryVatType");
            task.ConfigureAwait(false);
            return task;
        }
        
        public Response<ChangeFinancialEntryVatTypeResult> ChangeFinancialEntryVatType(ChangeFinancialEntryVatTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ChangeFinancialEntryVatTypeResult>>(command, "accounting", "financialEntry", "changeFinancialEntryVatType");
            }
            catch (Exception e)
            {
                // Warn receives the whole exception text, not just the message, and the bare throw
                // keeps the original stack trace. A caller therefore sees the same exception the
                // sender raised.
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Checks whether the transaction date of any non-deleted bookkeeping entry belonging to the specified transaction headers falls outside their corresponding fiscal period.
        /// </summary>
        public Task<Response<CheckFinancialEntriesOutsidePeriodsResult>> CheckFinancialEntriesOutsidePeriodsAsync(CheckFinancialEntriesOutsidePeriodsRequest request)
        { 
            // The task comes straight from the sender. Nothing here awaits it or catches a fault,
            // so an error shows up only when the caller awaits.
            var task = _httpSender.PostAsync<Response<CheckFinancialEntriesOutsidePeriodsResult>>(request, "accounting", "financialEntry", "checkFinancialEntriesOutsidePeriods");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Checks whether the transaction date of any non-deleted bookkeeping entry belonging to the specified transaction headers falls outside their corresponding fiscal period.
        /// </summary>
        public Response<CheckFinancialEntriesOutsidePeriodsResult> CheckFinancialEntriesOutsidePeriods(CheckFinancialEntriesOutsidePeriodsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckFinancialEntriesOutsidePeriodsResult>>(request, "accounting", "financialEntry", "checkFinancialEntriesOutsidePeriods");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Posts to the "clearFinancialEntryVatType" operation but reuses the change result type,
        /// which the reply must match to be decoded.
        /// </summary>
        public Task<Response<ChangeFinancialEntryVatTypeResult>> ClearFinancialEntryVatTypeAsync(ClearFinancialEntryVatTypeCommand command)
        { 
            var task = _httpSender.PostAsync<Response<ChangeFinancialEntryVatTypeResult>>(command, "accounting", "financialEntry", "clearFinancialEntryVatType");
            task.ConfigureAwait(false);
            return task;
        }
        
        public Response<ChangeFinancialEntryVatTypeResult> ClearFinancialEntryVatType(ClearFinancialEntryVatTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ChangeFinancialEntryVatTypeResult>>(command, "accounting", "financialEntry", "clearFinancialEntryVatType");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Returns the matching entries as one unpaged IList. GetActorFinancialEntriesPage below is
        /// the paged form, with its own request and result types.
        /// </summary>
        public Task<Response<IList<FinancialEntry>>> GetActorFinancialEntriesAsync(GetActorFinancialEntriesRequest request)
        { 
            var task = _httpSender.PostAsync<Response<IList<FinancialEntry>>>(request, "accounting", "financialEntry", "getActorFinancialEntries");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Returns only once the sender yields the decoded list; on failure the exception is logged
        /// and rethrown instead.
        /// </summary>
        public Response<IList<FinancialEntry>> GetActorFinancialEntries(GetActorFinancialEntriesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<FinancialEntry>>>(request, "accounting", "financialEntry", "getActorFinancialEntries");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        public Task<Response<GetActorFinancialEntriesPageResult>> GetActorFinancialEntriesPageAsync(GetActorFinancialEntriesPageRequest request)
        { 
            var task = _httpSender.PostAsync<Response<GetActorFinancialEntriesPageResult>>(request, "accounting", "financialEntry", "getActorFinancialEntriesPage");
            task.ConfigureAwait(false);
            return task;
        }
        
        public Response<GetActorFinancialEntriesPageResult> GetActorFinancialEntriesPage(GetActorFinancialEntriesPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetActorFinancialEntriesPageResult>>(request, "accounting", "financialEntry", "getActorFinancialEntriesPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Retrieves the debit/credit summary for a specific account on a specific actor and fiscal year and period.
        /// </summary>
        public Task<Response<GetFinancialAccountBalanceResult>> GetFinancialAccountBalanceAsync(GetFinancialAccountBalanceRequest request)
        { 
            // The balance comes back as GetFinancialAccountBalanceResult directly, not wrapped in
            // GetResult as single-object reads are in the budget and settings clients.
            var task = _httpSender.PostAsync<Response<GetFinancialAccountBalanceResult>>(request, "accounting", "financialEntry", "getFinancialAccountBalance");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Retrieves the debit/credit summary for a specific account on a specific actor and fiscal year and period.
        /// </summary>
        public Response<GetFinancialAccountBalanceResult> GetFinancialAccountBalance(GetFinancialAccountBalanceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetFinancialAccountBalanceResult>>(request, "accounting", "financialEntry", "getFinancialAccountBalance");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Each paged query has its own request and page result type. The route string, not the
        /// type, decides which server operation runs.
        /// </summary>
        public Task<Response<GetFinancialEntryPageResult>> GetFinancialEntryPageAsync(GetFinancialEntryPageRequest request)
        { 
            var task = _httpSender.PostAsync<Response<GetFinancialEntryPageResult>>(request, "accounting", "financialEntry", "getFinancialEntryPage");
            task.ConfigureAwait(false);
            return task;
        }
        
        public Response<GetFinancialEntryPageResult> GetFinancialEntryPage(GetFinancialEntryPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetFinancialEntryPageResult>>(request, "accounting", "financialEntry", "getFinancialEntryPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// The route string "getUnsettledFinancialEntriesPage" follows the method name, while the
        /// result type is GetUnsettledFinancialEntryPageResult. A rename has to keep each one
        /// matching its own counterpart.
        /// </summary>
        public Task<Response<GetUnsettledFinancialEntryPageResult>> GetUnsettledFinancialEntriesPageAsync(GetUnsettledFinancialEntriesPageRequest request)
        { 
            var task = _httpSender.PostAsync<Response<GetUnsettledFinancialEntryPageResult>>(request, "accounting", "financialEntry", "getUnsettledFinancialEntriesPage");
            task.ConfigureAwait(false);
            return task;
        }
        
        public Response<GetUnsettledFinancialEntryPageResult> GetUnsettledFinancialEntriesPage(GetUnsettledFinancialEntriesPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetUnsettledFinancialEntryPageResult>>(request, "accounting", "financialEntry", "getUnsettledFinancialEntriesPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Like GetActorFinancialEntries, this decodes the reply as
        /// Response&lt;IList&lt;FinancialEntry&gt;&gt;, so both depend on the same FinancialEntry
        /// shape.
        /// </summary>
        public Task<Response<IList<FinancialEntry>>> LookupFinancialEntriesAsPaymentSourceAsync(LookupFinancialEntriesAsPaymentSourceRequest request)
        { 
            var task = _httpSender.PostAsync<Response<IList<FinancialEntry>>>(request, "accounting", "financialEntry", "lookupFinancialEntriesAsPaymentSource");
            task.ConfigureAwait(false);
            return task;
        }
        
        public Response<IList<FinancialEntry>> LookupFinancialEntriesAsPaymentSource(LookupFinancialEntriesAsPaymentSourceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<FinancialEntry>>>(request, "accounting", "financialEntry", "lookupFinancialEntriesAsPaymentSource");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Updates the financial entries with a new due date.
        /// </summary>
        public Task<Response<Unit>> SetFinancialEntryDueDateAsync(SetFinancialEntryDueDateCommand command)
        { 
            // The reply holds nothing beyond the Response envelope, hence Unit. Callers learn the
            // outcome from that envelope or from a faulted task.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "financialEntry", "setFinancialEntryDueDate");
            task.ConfigureAwait(false);
            return task;
        }
        
        /// <summary>
        /// Updates the financial entries with a new due date.
        /// </summary>
        public Response<Unit> SetFinancialEntryDueDate(SetFinancialEntryDueDateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting", "financialEntry", "setFinancialEntryDueDate");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Like the due-date update, settling VAT gets back only a Response&lt;Unit&gt;, and the
        /// command alone selects which entries the server settles.
        /// </summary>
        public Task<Response<Unit>> SettleFinancialEntriesVatAsync(SettleFinancialEntriesVatCommand command)
        { 
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "financialEntry", "settleFinancialEntriesVat");
            task.ConfigureAwait(false);
            return task;
        }
        
        public Response<Unit> SettleFinancialEntriesVat(SettleFinancialEntriesVatCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting", "financialEntry", "settleFinancialEntriesVat");
            }
            catch (Exception e)
            {
                // The warning is written before the exception leaves the method, so the log entry
                // exists even if the caller later swallows the exception.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
