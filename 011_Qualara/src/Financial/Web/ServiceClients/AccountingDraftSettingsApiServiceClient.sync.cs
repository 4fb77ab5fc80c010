/*
 * Blocking twin of the async accounting draft settings calls. Each method posts to the same
 * operation names through the shared sender. On any exception it writes the exception's full text
 * as a warning and then rethrows it.
 */
using System;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    partial class AccountingDraftSettingsApiServiceClient
    {
        public Response<GetResult<AccountingDraftSettings>> GetAccountingDraftSettings(
            GetAccountingDraftSettingsRequest request)
        {
            // The catch only logs and does not convert a failure into a response, so transport or
            // serialization errors still reach the caller as exceptions.
            try
            {
                return _httpSender.Post<Response<GetResult<AccountingDraftSettings>>>(
                         request, "financial", "accountingDraftSettings", "getAccountingDraftSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                // A bare throw keeps the original stack trace, so the rethrown error still points
                // into the sender rather than this method.
                throw;
            }
        }

        public Response<Unit> UpdateAccountingDraftSettings(
            UpdateAccountingDraftSettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                         command, "financial", "accountingDraftSettings", "updateAccountingDraftSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
