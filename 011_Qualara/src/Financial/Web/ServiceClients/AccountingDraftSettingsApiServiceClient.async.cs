/*
 * Asynchronous half of the accounting draft settings client. Each method hands its request or
 * command to the shared HTTP sender as a POST, labelled with the strings financial,
 * accountingDraftSettings and the operation name, and returns the sender's task without awaiting
 * it.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    partial class AccountingDraftSettingsApiServiceClient
    {
        public Task<Response<GetResult<AccountingDraftSettings>>> GetAccountingDraftSettingsAsync(
            GetAccountingDraftSettingsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<AccountingDraftSettings>>>(
                     request, "financial", "accountingDraftSettings", "getAccountingDraftSettings");

            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Nothing wraps this call in logging. A failure from the sender reaches the caller either
        /// directly or through the returned task.
        /// </summary>
        public Task<Response<Unit>> UpdateAccountingDraftSettingsAsync(
            UpdateAccountingDraftSettingsCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(
                     command, "financial", "accountingDraftSettings", "updateAccountingDraftSettings");

            task.ConfigureAwait(false);
            return task;
        }
    }
}
