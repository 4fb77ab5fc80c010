/*
 * Exposes the accounting group operations of a remote service through the shared HTTP sender:
 * create, delete, fetch one, fetch a page, check a system name for uniqueness, and update. Each
 * operation comes as an async method and a sync method that pass the same body and the same three
 * names, so both reach the same endpoint. Only the sync variants catch failures; they log the
 * exception text as a warning and rethrow it unchanged. The async variants return the sender's
 * task directly, so any fault is seen only by the awaiting caller. Every operation, reads
 * included, is a POST.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Implements the async and sync group contracts on one object and names the async contract as
    /// the base's service type.
    /// </summary>
    internal class AccountGroupApiServiceClient : WebClient<IAccountGroupApiServiceAsyncClient>,
    IAccountGroupApiServiceAsyncClient, IAccountGroupApiServiceClient
    {
        /// <summary>
        /// The typed logger is cast to ILog for the base, which also holds the sender and the log
        /// used by every method here.
        /// </summary>
        public AccountGroupApiServiceClient(WebClientConfiguration config, ILog<AccountGroupApiServiceClient> log, IHttpSender httpSender)
            : base(config, (ILog)log, httpSender) { }

        /// <summary>
        /// Service is this same instance, so the base and its callers reach the group methods below
        /// through it.
        /// </summary>
        public override IAccountGroupApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        public Task<Response<CreateResult>> CreateAccountGroupAsync(CreateAccountGroupCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateResult>>(
                command,
                "accounting",
                "accountGroup",
                "createAccountGroup"
            );
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateAccountGroup(CreateAccountGroupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(
                    command,
                    "accounting",
                    "accountGroup",
                    "createAccountGroup"
                );
            }
            catch (Exception e)
            {
                // Logging happens before the rethrow, so the warning is recorded even if the
                // caller catches and ignores the exception; the bare throw keeps the original
                // stack trace.
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<DeleteResultCode>> DeleteAccountGroupAsync(DeleteAccountGroupCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(
                command,
                "accounting",
                "accountGroup",
                "deleteAccountGroup"
            );
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DeleteResultCode> DeleteAccountGroup(DeleteAccountGroupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(
                    command,
                    "accounting",
                    "accountGroup",
                    "deleteAccountGroup"
                );
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetching a single group still posts a request object instead of building a query string;
        /// the result is wrapped as GetResult of AccountGroup inside Response.
        /// </summary>
        public Task<Response<GetResult<AccountGroup>>> GetAccountGroupAsync(GetAccountGroupRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<AccountGroup>>>(
                request,
                "accounting",
                "accountGroup",
                "getAccountGroup"
            );
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<AccountGroup>> GetAccountGroup(GetAccountGroupRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<AccountGroup>>>(
                    request,
                    "accounting",
                    "accountGroup",
                    "getAccountGroup"
                );
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paging uses its own result type, AccountGroupPagedResult, rather than the generic list
        /// wrapper used by the single fetch.
        /// </summary>
        public Task<Response<AccountGroupPagedResult>> GetAccountGroupPageAsync(GetAccountGroupPageRequest request)
        {
            var task = _httpSender.PostAsync<Response<AccountGroupPagedResult>>(
                request,
                "accounting",
                "accountGroup",
                "getAccountGroupPage"
            );
            task.ConfigureAwait(false);
            return task;
        }

        public Response<AccountGroupPagedResult> GetAccountGroupPage(GetAccountGroupPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<AccountGroupPagedResult>>(
                    request,
                    "accounting",
                    "accountGroup",
                    "getAccountGroupPage"
                );
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The uniqueness answer comes back as a bool inside Response, so the caller must read the
        /// payload and cannot rely on the call simply succeeding.
        /// </summary>
        public Task<Response<bool>> IsAccountGroupSystemNameUniqueAsync(IsAccountGroupSystemNameUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(
                request,
                "accounting",
                "accountGroup",
                "isAccountGroupSystemNameUnique"
            );
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> IsAccountGroupSystemNameUnique(IsAccountGroupSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(
                    request,
                    "accounting",
                    "accountGroup",
                    "isAccountGroupSystemNameUnique"
                );
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update returns Response of Unit, which carries the response status without any payload
        /// value.
        /// </summary>
        public Task<Response<Unit>> UpdateAccountGroupAsync(UpdateAccountGroupCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(
                command,
                "accounting",
                "accountGroup",
                "updateAccountGroup"
            );
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateAccountGroup(UpdateAccountGroupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command,
                    "accounting",
                    "accountGroup",
                    "updateAccountGroup"
                );
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
