/*
 * Wraps the accounting service's interest-calculation endpoints as client calls. It covers
 * starting a calculation, reading its bulk-operation status and paging through requisitions and
 * historic interest records. Every operation is a pair: a blocking method that logs and rethrows
 * failures, and a Task method that returns the sender's task directly. Both members of a pair post
 * the same request object to the route "accounting", "interestCalculation" plus the operation
 * name. Starting a calculation and polling its status are separate calls that the caller makes in
 * turn.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Internal by default, with no modifier. It serves both the async and the blocking interface
    /// from one instance, built on the shared WebClient base.
    /// </summary>
    class
        InterestCalculationApiServiceClient : WebClient<IInterestCalculationApiServiceAsyncClient>,
        IInterestCalculationApiServiceAsyncClient, IInterestCalculationApiServiceClient
    {
        public InterestCalculationApiServiceClient(WebClientConfiguration config,
            ILog<InterestCalculationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Points the base class's Service at this object, which already implements the async
        /// interface.
        /// </summary>
        public override IInterestCalculationApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns one page of historic interest records. The page type comes back inside Response,
        /// and the paging parameters travel in the request object.
        /// </summary>
        public Task<Response<FinancialEntryInterestHistoricRecordPage>> GetFinancialEntryInterestHistoricRecordsPageAsync(
            GetFinancialEntryInterestHistoricRecordsPageRequest request)
        {
            var task =
                _httpSender
                    .PostAsync<Response<FinancialEntryInterestHistoricRecordPage>>(request,
                        "accounting",
                        "interestCalculation",
                        "getFinancialEntryInterestHistoricRecordsPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<FinancialEntryInterestHistoricRecordPage> GetFinancialEntryInterestHistoricRecordsPage(
            GetFinancialEntryInterestHistoricRecordsPageRequest request)
        {
            try
            {
                return _httpSender
                    .Post<Response<FinancialEntryInterestHistoricRecordPage>>(request,
                        "accounting",
                        "interestCalculation",
                        "getFinancialEntryInterestHistoricRecordsPage");
            }
            catch (Exception ex)
            {
                // Logs the whole exception text as a warning before the bare throw below rethrows
                // it unchanged.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Status comes back as a BulkOperationStatus wrapped in GetResult and then in Response. A
        /// caller starting a calculation polls this with its own request object.
        /// </summary>
        public Task<Response<GetResult<BulkOperationStatus>>> GetInterestCalculationOperationStatusAsync(
            GetInterestCalculationOperationStatusRequest request)
        {
            var task =
                _httpSender
                    .PostAsync<Response<GetResult<BulkOperationStatus>>>(request, "accounting",
                        "interestCalculation",
                        "getInterestCalculationOperationStatus");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<BulkOperationStatus>> GetInterestCalculationOperationStatus(
            GetInterestCalculationOperationStatusRequest request)
        {
            try
            {
                return _httpSender
                    .Post<Response<GetResult<BulkOperationStatus>>>(request, "accounting", "interestCalculation",
                        "getInterestCalculationOperationStatus");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same route prefix as the other operations. Only the last segment picks the requisition
        /// page.
        /// </summary>
        public Task<Response<InterestCalculationRequisitionPage>> GetInterestCalculationRequisitionsPageAsync(
            GetInterestCalculationRequisitionsPageRequest request)
        {
            var task =
                _httpSender
                    .PostAsync<Response<InterestCalculationRequisitionPage>>(request, "accounting", 
                        "interestCalculation",
                        "getInterestCalculationRequisitionsPage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<InterestCalculationRequisitionPage> GetInterestCalculationRequisitionsPage(
            GetInterestCalculationRequisitionsPageRequest request)
        {
            try
            {
                return _httpSender
                    .Post<Response<InterestCalculationRequisitionPage>>(request, "accounting",
                        "interestCalculation",
                        "getInterestCalculationRequisitionsPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends the start command as a POST and returns the sender's task unawaited. The
        /// StartInterestCalculationResult is available only once the caller awaits it.
        /// </summary>
        public Task<Response<StartInterestCalculationResult>> StartInterestCalculationAsync(
            StartInterestCalculationCommand command)
        {
            var task =
                _httpSender
                    .PostAsync<Response<StartInterestCalculationResult>>(command, "accounting",
                        "interestCalculation",
                        "startInterestCalculation");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<StartInterestCalculationResult> StartInterestCalculation(
            StartInterestCalculationCommand command)
        {
            try
            {
                return _httpSender
                    .Post<Response<StartInterestCalculationResult>>(command, "accounting", "interestCalculation",
                        "startInterestCalculation");
            }
            catch (Exception ex)
            {
                // Keeps the same warn-then-rethrow order, so the start failure is recorded even if
                // the caller swallows it.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
