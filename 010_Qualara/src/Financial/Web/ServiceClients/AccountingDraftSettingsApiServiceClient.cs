/*
 * Exposes the remote accounting draft settings read and update operations as HTTP POST calls
 * through the injected sender, each in an async and a blocking form. The async methods hand back
 * the sender's task directly, so any fault reaches the caller when it awaits and is not logged
 * here. The blocking methods log any exception as a warning and then rethrow it. Both forms of an
 * operation post to the same route segments, so the server gets the same call whichever form is
 * used.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class AccountingDraftSettingsApiServiceClient(WebClientConfiguration config, ILog<AccountingDraftSettingsApiServiceClient> log, IHttpSender httpSender) : WebClient<IAccountingDraftSettingsApiServiceAsyncClient>(config, log, httpSender), IAccountingDraftSettingsApiServiceAsyncClient, IAccountingDraftSettingsApiServiceClient
    {
        /// <summary>
        /// Returns the instance itself, so the async service the base client exposes is this same
        /// object.
        /// </summary>
        public override IAccountingDraftSettingsApiServiceAsyncClient Service => this;

        public Task<Response<GetResult<AccountingDraftSettings>>> GetAccountingDraftSettingsAsync(GetAccountingDraftSettingsRequest request)
        {
            // The read is sent as a POST with the request as its body, not as a GET.
            var task = _httpSender.PostAsync<Response<GetResult<AccountingDraftSettings>>>(request, "financial", "accountingDraftSettings", "getAccountingDraftSettings");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<AccountingDraftSettings>> GetAccountingDraftSettings(GetAccountingDraftSettingsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<AccountingDraftSettings>>>(request, "financial", "accountingDraftSettings", "getAccountingDraftSettings");
            }
            catch (Exception ex)
            {

                _log.Warn(ex.ToString());
                // A bare throw keeps the original exception and stack trace, so callers see the
                // same failure that was logged.
                throw;
            }
        }

        public Task<Response<Unit>> UpdateAccountingDraftSettingsAsync(UpdateAccountingDraftSettingsCommand command)
        {
            // Posts the command to the update route and resolves to a Unit response, which carries
            // no result value.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "accountingDraftSettings", "updateAccountingDraftSettings");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateAccountingDraftSettings(UpdateAccountingDraftSettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "accountingDraftSettings", "updateAccountingDraftSettings");
            }
            catch (Exception ex)
            {

                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
