/*
 * Wraps the accounting service's number-series endpoints as client calls. Each operation comes in
 * two forms that share one route made of "accounting", "accountingNumberSeries" and the operation
 * name: a blocking method and a Task-returning method. Both forms send their command or request
 * object as a POST through the IHttpSender passed to the base WebClient, including read-only
 * lookups. The blocking form logs any exception as a warning and rethrows it. The Task form hands
 * back the sender's task with no handling of its own. No state is kept between calls beyond what
 * the base class holds.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// No access modifier is given, so the class is internal to its assembly. It implements the
    /// async and the blocking client interfaces itself, so one instance serves both.
    /// </summary>
    class
        AccountingNumberSeriesApiServiceClient : WebClient<IAccountingNumberSeriesApiServiceAsyncClient>,
        IAccountingNumberSeriesApiServiceAsyncClient, IAccountingNumberSeriesApiServiceClient
    {
        /// <summary>
        /// Adds no setup of its own. The configuration, logger and sender go to the base class, and
        /// the _httpSender and _log members used below come from there.
        /// </summary>
        public AccountingNumberSeriesApiServiceClient(WebClientConfiguration config,
            ILog<AccountingNumberSeriesApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns the instance itself because it already implements the async interface. Whatever
        /// reads Service through the base type reaches these same methods.
        /// </summary>
        public override IAccountingNumberSeriesApiServiceAsyncClient Service => this;

        public Task<Response<AccountingNumberSeriesResult>> CreateAccountingNumberSeriesAsync(
            CreateAccountingNumberSeriesCommand command)
        {
            // The sender's task is returned unawaited. A failure therefore reaches the caller
            // through the task or the call itself and is not logged here, unlike in the blocking
            // twin below.
            var task =
                _httpSender.PostAsync<Response<AccountingNumberSeriesResult>>(command, "accounting",
                    "accountingNumberSeries",
                    "createAccountingNumberSeries");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<AccountingNumberSeriesResult> CreateAccountingNumberSeries(
            CreateAccountingNumberSeriesCommand command)
        {
            try
            {
                // Blocks until the sender returns the deserialized Response wrapper. The second
                // and third segments match the async twin, so both forms hit the same endpoint.
                return _httpSender
                    .Post<Response<AccountingNumberSeriesResult>>(command, "accounting", "accountingNumberSeries",
                        "createAccountingNumberSeries");
            }
            catch (Exception ex)
            {
                // ToString captures the message, stack trace and any inner exceptions in one
                // warning entry.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers still see the failure after it is logged.
                throw;
            }
        }

        /// <summary>
        /// Deletion is also sent as a POST. The result is a DeleteResultCode inside the Response
        /// wrapper rather than the series itself.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteAccountingNumberSeriesAsync(
            DeleteAccountingNumberSeriesCommand command)
        {
            var task =
                _httpSender.PostAsync<Response<DeleteResultCode>>(command, "accounting", "accountingNumberSeries",
                    "deleteAccountingNumberSeries");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DeleteResultCode> DeleteAccountingNumberSeries(DeleteAccountingNumberSeriesCommand command)
        {
            try
            {
                return _httpSender
                    .Post<Response<DeleteResultCode>>(command, "accounting", "accountingNumberSeries",
                        "deleteAccountingNumberSeries");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetches one series. The payload arrives wrapped twice, first in GetResult and then in
        /// Response, so callers unwrap both layers.
        /// </summary>
        public Task<Response<GetResult<AccountingNumberSeries>>> GetAccountingNumberSeriesInstanceAsync(
            GetAccountingNumberSeriesInstanceRequest request)
        {
            var task =
                _httpSender.PostAsync<Response<GetResult<AccountingNumberSeries>>>(request, "accounting",
                    "accountingNumberSeries",
                    "getAccountingNumberSeriesInstance");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<AccountingNumberSeries>> GetAccountingNumberSeriesInstance(
            GetAccountingNumberSeriesInstanceRequest request)
        {
            try
            {
                return _httpSender
                    .Post<Response<GetResult<AccountingNumberSeries>>>(request, "accounting", "accountingNumberSeries",
                        "getAccountingNumberSeriesInstance");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the full set as an IList, while the lookup operation below returns a concrete
        /// List. Callers of the two should not assume the same collection type.
        /// </summary>
        public Task<Response<IList<AccountingNumberSeries>>> GetAllAccountingNumberSeriesAsync(
            GetAllAccountingNumberSeriesRequest request)
        {
            var task =
                _httpSender.PostAsync<Response<IList<AccountingNumberSeries>>>(request, "accounting",
                    "accountingNumberSeries",
                    "getAllAccountingNumberSeries");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<AccountingNumberSeries>> GetAllAccountingNumberSeries(
            GetAllAccountingNumberSeriesRequest request)
        {
            try
            {
                return _httpSender
                    .Post<Response<IList<AccountingNumberSeries>>>(request, "accounting", "accountingNumberSeries",
                        "getAllAccountingNumberSeries");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Asks the service whether an identifier is unique. The answer is only a bool inside
        /// Response, so the check and any later create are separate round trips.
        /// </summary>
        public Task<Response<bool>> IsAccountingNumberSeriesIdentifierUniqueAsync(
            IsAccountingNumberSeriesIdentifierUniqueRequest request)
        {
            var task =
                _httpSender.PostAsync<Response<bool>>(request, "accounting", "accountingNumberSeries",
                    "isAccountingNumberSeriesIdentifierUnique");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> IsAccountingNumberSeriesIdentifierUnique(
            IsAccountingNumberSeriesIdentifierUniqueRequest request)
        {
            try
            {
                return _httpSender
                    .Post<Response<bool>>(request, "accounting", "accountingNumberSeries",
                        "isAccountingNumberSeriesIdentifierUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
           }
        }

        /// <summary>
        /// The lookup goes to its own route, separate from the get-all call, and yields a List
        /// wrapped in Response.
        /// </summary>
        public Task<Response<List<AccountingNumberSeries>>> LookupAccountingNumberSeriesAsync(
            LookupAccountingNumberSeriesRequest request)
        {
            var task =
                _httpSender.PostAsync<Response<List<AccountingNumberSeries>>>(request, "accounting",
                    "accountingNumberSeries",
                    "lookupAccountingNumberSeries");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<List<AccountingNumberSeries>> LookupAccountingNumberSeries(
            LookupAccountingNumberSeriesRequest request)
        {
            try
            {
                return _httpSender
                    .Post<Response<List<AccountingNumberSeries>>>(request, "accounting", "accountingNumberSeries",
                        "lookupAccountingNumberSeries");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update returns the same AccountingNumberSeriesResult type as create, so the two
        /// responses can be handled alike.
        /// </summary>
        public Task<Response<AccountingNumberSeriesResult>> UpdateAccountingNumberSeriesAsync(
            UpdateAccountingNumberSeriesCommand command)
        {
            var task =
                _httpSender.PostAsync<Response<AccountingNumberSeriesResult>>(command, "accounting",
                    "accountingNumberSeries",
                    "updateAccountingNumberSeries");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<AccountingNumberSeriesResult> UpdateAccountingNumberSeries(
            UpdateAccountingNumberSeriesCommand command)
        {
            try
            {
                return _httpSender
                    .Post<Response<AccountingNumberSeriesResult>>(command, "accounting", "accountingNumberSeries",
                        "updateAccountingNumberSeries");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
