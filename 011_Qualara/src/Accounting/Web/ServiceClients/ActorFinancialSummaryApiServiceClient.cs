/*
 * Calls three read actions of an accounting service's actorFinancialSummary endpoint over HTTP
 * POST: an actor amount, a page of financial summaries and a page of unsettled infos. Each action
 * has a blocking method, which logs exceptions as warnings and rethrows them, and a task-returning
 * method, which returns the inherited _httpSender's task directly. Both forms of an action post
 * the same request to the same route and read the same Response<T>.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    internal class ActorFinancialSummaryApiServiceClient : WebClient<IActorFinancialSummaryApiServiceAsyncClient>, IActorFinancialSummaryApiServiceAsyncClient, IActorFinancialSummaryApiServiceClient
    {
        public ActorFinancialSummaryApiServiceClient(WebClientConfiguration config, ILog<ActorFinancialSummaryApiServiceClient> log, IHttpSender httpSender):base(config, log, httpSender)
        {
        }

        /// <summary>
        /// The base class reaches these calls through Service, which here is this instance itself.
        /// </summary>
        public override IActorFinancialSummaryApiServiceAsyncClient Service => this;

        public System.Threading.Tasks.Task<Response<GetActorAmountResult>> GetActorAmountAsync(GetActorAmountRequest request)
        {
            // The route segments and the Response<GetActorAmountResult> type match the blocking
            // GetActorAmount, so a change to either form needs the same change in the other.
            var task = _httpSender.PostAsync<Response<GetActorAmountResult>>(request, "accounting", "actorFinancialSummary", "getActorAmount");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetActorAmountResult> GetActorAmount(GetActorAmountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetActorAmountResult>>(request, "accounting", "actorFinancialSummary", "getActorAmount");
            }
            catch (System.Exception ex)
            {
                // Records type, message, stack trace and inner exceptions; the bare throw keeps
                // the original stack trace for the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<GetActorFinancialSummaryPageResult>> GetActorFinancialSummaryPageAsync(GetActorFinancialSummaryPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetActorFinancialSummaryPageResult>>(request, "accounting", "actorFinancialSummary", "getActorFinancialSummaryPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetActorFinancialSummaryPageResult> GetActorFinancialSummaryPage(GetActorFinancialSummaryPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetActorFinancialSummaryPageResult>>(request, "accounting", "actorFinancialSummary", "getActorFinancialSummaryPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<GetActorUnsettledInfosPageResult>> GetActorUnsettledInfosPageAsync(GetActorUnsettledInfosPageRequest request)
        {
            // There is no catch here, so this class logs nothing on failure; the error reaches the
            // caller either as a thrown exception or through the returned task.
            var task = _httpSender.PostAsync<Response<GetActorUnsettledInfosPageResult>>(request, "accounting", "actorFinancialSummary", "getActorUnsettledInfosPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetActorUnsettledInfosPageResult> GetActorUnsettledInfosPage(GetActorUnsettledInfosPageRequest request)
        {
            try
            {
                // The paged result is deserialized as is; this class holds no paging logic of its
                // own.
                return _httpSender.Post<Response<GetActorUnsettledInfosPageResult>>(request, "accounting", "actorFinancialSummary", "getActorUnsettledInfosPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
