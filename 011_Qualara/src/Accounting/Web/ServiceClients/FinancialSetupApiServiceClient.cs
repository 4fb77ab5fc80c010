/*
 * Calls the remote accounting service's financial setup operations, pairing each async method with
 * a blocking one under the route segments "accounting", "financialSetup" and the operation name.
 * The async methods return the sender's PostAsync task directly. The blocking methods call Post,
 * log the exception text as a warning and rethrow. As in the period client, the instance serves as
 * its own async Service, and the sender and log come from the base WebClient.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Implements the async and the blocking setup interfaces on one object, so either interface
    /// reaches the same inherited sender and log.
    /// </summary>
    internal class FinancialSetupApiServiceClient :
        WebClient<IFinancialSetupApiServiceAsyncClient>,
        IFinancialSetupApiServiceAsyncClient,
        IFinancialSetupApiServiceClient
    {
        /// <summary>
        /// All three dependencies are passed unchanged to the base WebClient, which holds the
        /// _httpSender and _log used below.
        /// </summary>
        public FinancialSetupApiServiceClient(
            WebClientConfiguration config,
            ILog<FinancialSetupApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Returns the instance itself as the async client, since this class implements
        /// IFinancialSetupApiServiceAsyncClient directly.
        /// </summary>
        public override IFinancialSetupApiServiceAsyncClient Service => this;

        /// <summary>
        /// Looks up a single setup for an organization unit and returns it wrapped in GetResult.
        /// Failures are not caught here.
        /// </summary>
        public Task<Response<GetResult<FinancialSetup>>> GetFinancialSetupByOrganizationUnitAsync(
            GetFinancialSetupByOrganizationUnitRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<FinancialSetup>>>(request,
                "accounting", "financialSetup", "getFinancialSetupByOrganizationUnit");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking variant; the bare throw keeps the original stack trace after the warning is
        /// written.
        /// </summary>
        public Response<GetResult<FinancialSetup>> GetFinancialSetupByOrganizationUnit(
            GetFinancialSetupByOrganizationUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<FinancialSetup>>>(request, "accounting",
                    "financialSetup", "getFinancialSetupByOrganizationUnit");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// The plural lookup returns a ResponseList of KeyedResult entries, each pairing an int key
        /// with a FinancialSetup.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, FinancialSetup>>> GetFinancialSetupsByOrganizationUnitsAsync(
            GetFinancialSetupsByOrganizationUnitsRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, FinancialSetup>>>(request,
                "accounting", "financialSetup", "getFinancialSetupsByOrganizationUnits");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking plural lookup under the same operation name.
        /// </summary>
        public ResponseList<KeyedResult<int, FinancialSetup>> GetFinancialSetupsByOrganizationUnits(
            GetFinancialSetupsByOrganizationUnitsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, FinancialSetup>>>(request, "accounting",
                    "financialSetup", "getFinancialSetupsByOrganizationUnits");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// Fetches a FinancialSetupsEditModel; it posts to the same route group as the lookups but
        /// returns a different response shape.
        /// </summary>
        public Task<Response<FinancialSetupsEditModel>> GetFinancialSetupsEditModelAsync(
            GetFinancialSetupsEditModelRequest request)
        {
            var task = _httpSender.PostAsync<Response<FinancialSetupsEditModel>>(request,
                "accounting", "financialSetup", "getFinancialSetupsEditModel");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the edit-model fetch.
        /// </summary>
        public Response<FinancialSetupsEditModel> GetFinancialSetupsEditModel(
            GetFinancialSetupsEditModelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<FinancialSetupsEditModel>>(request, "accounting",
                    "financialSetup", "getFinancialSetupsEditModel");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// The update command returns Response&lt;Unit&gt;, so no value comes back beyond the
        /// response wrapper.
        /// </summary>
        public Task<Response<Unit>> UpdateFinancialSetupAsync(
            UpdateFinancialSetupCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command,
                "accounting", "financialSetup", "updateFinancialSetup");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking update; a failure is logged as a warning with its full text and then rethrown.
        /// </summary>
        public Response<Unit> UpdateFinancialSetup(
            UpdateFinancialSetupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting",
                    "financialSetup", "updateFinancialSetup");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        

        /// <summary>
        /// The verification is sent as a command through POST, and the outcome comes back in
        /// SeldatixSettingsVerificationResult rather than as an exception.
        /// </summary>
        public Task<Response<SeldatixSettingsVerificationResult>> VerifyAccountingSeldatixSettingsAsync(
            VerifyAccountingSeldatixSettingsCommand command)
        {
            var task = _httpSender.PostAsync<Response<SeldatixSettingsVerificationResult>>(command,
                "accounting", "financialSetup", "verifyAccountingSeldatixSettings");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the settings verification, posted to the same operation.
        /// </summary>
        public Response<SeldatixSettingsVerificationResult> VerifyAccountingSeldatixSettings(
            VerifyAccountingSeldatixSettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SeldatixSettingsVerificationResult>>(command, "accounting",
                    "financialSetup", "verifyAccountingSeldatixSettings");
            }
            catch (System.Exception ex)
            {
                // The same warn-then-rethrow step as the other blocking calls, so a failed
                // verification request is recorded before it reaches the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
