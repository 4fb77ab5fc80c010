/*
 * Forwards bank-account-setup operations to a remote financial service over HTTP. Each operation
 * comes as a task-returning call and as a blocking call. Every method hands its command or request
 * object to the inherited IHttpSender as a POST, together with three fixed route strings, and
 * returns the typed response unchanged. The blocking variants log any exception as a warning and
 * rethrow it. The task variants hand the sender's task straight back with no logging wrapper.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class BankAccountSetupApiServiceClient : WebClient<IBankAccountSetupApiServiceAsyncClient>, IBankAccountSetupApiServiceAsyncClient, IBankAccountSetupApiServiceClient
    {
        /// <summary>
        /// Passes all three dependencies to the base WebClient; the _httpSender and _log members
        /// used by every method below are inherited, not declared in this class.
        /// </summary>
        public BankAccountSetupApiServiceClient(
                WebClientConfiguration config,
                ILog<BankAccountSetupApiServiceClient> log,
                IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        /// <summary>
        /// Returns this same instance as the async service contract, so callers going through
        /// Service reach the Async methods defined below.
        /// </summary>
        public override IBankAccountSetupApiServiceAsyncClient Service => this;

        public Task<Response<CreateResult>> CreateBankAccountSetupAsync(CreateBankAccountSetupCommand command)
        {
            // Reads and writes both go out as POST with the object as the payload. Nothing is
            // caught here, so a failure reaches the caller through the returned task or the call
            // itself, without being logged by this class.
            Task<Response<CreateResult>> task = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "bankAccountSetup", "createBankAccountSetup");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<CreateResult> CreateBankAccountSetup(CreateBankAccountSetupCommand command)
        {
            try
            {
                // Uses the same three strings as the async variant, so both variants reach the
                // same operation.
                return _httpSender.Post<Response<CreateResult>>(command, "financial", "bankAccountSetup", "createBankAccountSetup");
            }
            catch (Exception exception)
            {
                // Logs the full exception text, including the stack trace, at warning level. The
                // bare throw then rethrows the same exception with its original stack trace
                // intact, so callers still see whatever the sender raised.
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<BankAccountSetup>> GetBankAccountSetupAsync(GetBankAccountSetupRequest request)
        {
            // A single read still goes out as a POST; the request object, not a query string,
            // carries the lookup criteria.
            Task<Response<BankAccountSetup>> task = _httpSender.PostAsync<Response<BankAccountSetup>>(request, "financial", "bankAccountSetup", "getBankAccountSetup");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<BankAccountSetup> GetBankAccountSetup(GetBankAccountSetupRequest request)
        {
            try
            {
                return _httpSender.Post<Response<BankAccountSetup>>(request, "financial", "bankAccountSetup", "getBankAccountSetup");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<ResponseList<BankAccountSetup>> GetBankAccountSetupsAsync(GetBankAccountSetupsRequest request)
        {
            // The list read returns ResponseList rather than Response, so callers unwrap a
            // different envelope than for the single read above.
            Task<ResponseList<BankAccountSetup>> task = _httpSender.PostAsync<ResponseList<BankAccountSetup>>(request, "financial", "bankAccountSetup", "getBankAccountSetups");
            task.ConfigureAwait(false);

            return task;
        }

        public ResponseList<BankAccountSetup> GetBankAccountSetups(GetBankAccountSetupsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<BankAccountSetup>>(request, "financial", "bankAccountSetup", "getBankAccountSetups");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateBankAccountSetupAsync(UpdateBankAccountSetupCommand command)
        {
            // Update returns Response<Unit>, which carries no payload, unlike create, which
            // returns a CreateResult.
            Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "bankAccountSetup", "updateBankAccountSetup");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> UpdateBankAccountSetup(UpdateBankAccountSetupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "bankAccountSetup", "updateBankAccountSetup");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
