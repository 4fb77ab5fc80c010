/*
 * Calls the remote accounting global-settings operations over HTTP: one read and one update, each
 * offered as a synchronous method and as a Task-returning one. Both forms of an operation post
 * through the inherited sender with the same three route strings, so the two must be changed
 * together. Only the synchronous methods log and rethrow failures.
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
    /// One instance implements both client interfaces, so the same object serves synchronous and
    /// asynchronous callers.
    /// </summary>
    internal class AccountingGlobalSettingsApiServiceClient : WebClient<IAccountingGlobalSettingsApiServiceAsyncClient>, IAccountingGlobalSettingsApiServiceAsyncClient, IAccountingGlobalSettingsApiServiceClient
    {
        /// <summary>
        /// The sender and logger reach this class only through the base constructor; _httpSender
        /// and _log are inherited members.
        /// </summary>
        public AccountingGlobalSettingsApiServiceClient(WebClientConfiguration config, ILog<AccountingGlobalSettingsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }
    
        /// <summary>
        /// Service returns this object, typed as the asynchronous interface that the base class is
        /// parameterised with.
        /// </summary>
        public override IAccountingGlobalSettingsApiServiceAsyncClient Service => this;

        /// <summary>
        /// Nothing here catches or logs: a failure surfaces through the returned task and is seen
        /// only by whoever awaits it.
        /// </summary>
        public Task<Response<GetResult<AccountingGlobalSettings>>> GetAccountingGlobalSettingsAsync(GetAccountingGlobalSettingsRequest request)
        { 
            var task = _httpSender.PostAsync<Response<GetResult<AccountingGlobalSettings>>>(request, "accounting", "accountingGlobalSettings", "getAccountingGlobalSettings");
            task.ConfigureAwait(false);
            return task;
        }
        
        public Response<GetResult<AccountingGlobalSettings>> GetAccountingGlobalSettings(GetAccountingGlobalSettingsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<AccountingGlobalSettings>>>(request, "accounting", "accountingGlobalSettings", "getAccountingGlobalSettings");
            }
            catch (Exception e)
            {
                // The full exception text, with stack trace, is written as a warning, and the bare
                // throw rethrows the same exception with its original stack trace.
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        public Task<Response<Unit>> UpdateAccountingGlobalSettingsAsync(UpdateAccountingGlobalSettingsCommand command)
        { 
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "accountingGlobalSettings", "updateAccountingGlobalSettings");
            task.ConfigureAwait(false);
            return task;
        }
        
        public Response<Unit> UpdateAccountingGlobalSettings(UpdateAccountingGlobalSettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting", "accountingGlobalSettings", "updateAccountingGlobalSettings");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
