/*
 * Exposes the accounting service's account operations as a remote client: every operation is sent
 * as an HTTP POST through the inherited sender, with the request or command object as the body and
 * three route parts, "accounting", "account" and the operation name. Each operation comes in two
 * forms, a Task-returning one for IAccountApiServiceAsyncClient and a blocking one for
 * IAccountApiServiceClient, and both forms use the same route and response type. The blocking
 * forms log any failure at warning level and rethrow it, while the asynchronous forms return the
 * sender's task with no handler. The class keeps no state of its own beyond what the base class
 * holds.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Audit;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Implements both the asynchronous and the blocking account client interfaces on top of
    /// WebClient, so one instance can be handed out as either.
    /// </summary>
    internal class AccountApiServiceClient : WebClient<IAccountApiServiceAsyncClient>, IAccountApiServiceAsyncClient, IAccountApiServiceClient
    {
        /// <summary>
        /// Passes the configuration, typed logger and sender to the base class, which supplies the
        /// _log and _httpSender fields that every method below uses; nothing else is set up here.
        /// </summary>
        public AccountApiServiceClient(
            WebClientConfiguration config,
            ILog<AccountApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance because the class itself implements the async interface that the
        /// base class's Service property is typed to expose.
        /// </summary>
        public override IAccountApiServiceAsyncClient Service => this;

        /// <summary>
        /// The task from PostAsync is returned as is, so the HTTP work completes when the caller
        /// awaits it, and any exception surfaces at the caller rather than being logged by this
        /// class.
        /// </summary>
        public Task<Response<DeleteAccountResult>> DeleteAccountAsync(DeleteAccountCommand command)
        {
            var result = _httpSender.PostAsync<Response<DeleteAccountResult>>(command, "accounting", "account", "deleteAccount");
            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Blocking counterpart of DeleteAccountAsync with the same route and response type; the
        /// calling thread waits on the sender's synchronous Post.
        /// </summary>
        public Response<DeleteAccountResult> DeleteAccount(DeleteAccountCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteAccountResult>>(command, "accounting", "account", "deleteAccount");
            }
            catch (Exception exception)
            {
                // ToString puts the exception type, message and stack trace into one log entry;
                // the bare throw below rethrows the same exception with its original stack, so
                // logging here never swallows a failure.
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads are posted too: the GetAccountRequest travels as the request body, and the account
        /// comes back wrapped in a GetResult inside a Response.
        /// </summary>
        public Task<Response<GetResult<IAccount>>> GetAccountAsync(GetAccountRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<IAccount>>>(request, "accounting", "account", "getAccount");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<GetResult<IAccount>> GetAccount(GetAccountRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<IAccount>>>(request, "accounting", "account", "getAccount");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a ResponseList of KeyedResult entries keyed by int, unlike GetAllAccountsAsync
        /// and LookupAccountsAsync, which return a whole list inside a single Response.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, IAccount>>> GetAccountsAsync(GetAccountsRequest request)
        {
            var result = _httpSender.PostAsync<ResponseList<KeyedResult<int, IAccount>>>(request, "accounting", "account", "getAccounts");
            result.ConfigureAwait(false);

            return result;
        }

        public ResponseList<KeyedResult<int, IAccount>> GetAccounts(GetAccountsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, IAccount>>>(request, "accounting", "account", "getAccounts");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Usage comes back as an EntityUsage parameterised by AccountUsageKind, inside the same
        /// GetResult and Response wrappers as a single account read.
        /// </summary>
        public Task<Response<GetResult<EntityUsage<AccountUsageKind>>>> GetAccountUsageAsync(GetAccountUsageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<EntityUsage<AccountUsageKind>>>>(request, "accounting", "account", "getAccountUsage");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<GetResult<EntityUsage<AccountUsageKind>>> GetAccountUsage(GetAccountUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EntityUsage<AccountUsageKind>>>>(request, "accounting", "account", "getAccountUsage");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Typed as IList here, while LookupAccountsAsync is typed as List; callers of the two
        /// operations therefore receive different collection types.
        /// </summary>
        public Task<Response<IList<IAccount>>> GetAllAccountsAsync(GetAllAccountsRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<IAccount>>>(request, "accounting", "account", "getAllAccounts");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<IList<IAccount>> GetAllAccounts(GetAllAccountsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<IAccount>>>(request, "accounting", "account", "getAllAccounts");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The existence check answers with an EntityExistenceCheckResult, whereas the
        /// number-uniqueness check below answers with a bare bool inside the Response.
        /// </summary>
        public Task<Response<EntityExistenceCheckResult>> IsAccountExistsAsync(IsAccountExistsRequest request)
        {
            var result = _httpSender.PostAsync<Response<EntityExistenceCheckResult>>(request, "accounting", "account", "isAccountExists");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<EntityExistenceCheckResult> IsAccountExists(IsAccountExistsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<EntityExistenceCheckResult>>(request, "accounting", "account", "isAccountExists");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<bool>> IsAccountNumberUniqueAsync(IsAccountNumberUniqueRequest request)
        {
            var result = _httpSender.PostAsync<Response<bool>>(request, "accounting", "account", "isAccountNumberUnique");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<bool> IsAccountNumberUnique(IsAccountNumberUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "accounting", "account", "isAccountNumberUnique");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<List<IAccount>>> LookupAccountsAsync(LookupAccountsRequest request)
        {
            var result = _httpSender.PostAsync<Response<List<IAccount>>>(request, "accounting", "account", "lookupAccounts");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<List<IAccount>> LookupAccounts(LookupAccountsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<IAccount>>>(request, "accounting", "account", "lookupAccounts");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Commands such as delete, move to another account kind and number update follow the same
        /// POST pattern as reads; only the operation route part and the result type differ.
        /// </summary>
        public Task<Response<MoveToAccountKindResult>> MoveToAccountKindAsync(MoveToAccountKindCommand command)
        {
            var result = _httpSender.PostAsync<Response<MoveToAccountKindResult>>(command, "accounting", "account", "moveToAccountKind");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<MoveToAccountKindResult> MoveToAccountKind(MoveToAccountKindCommand command)
        {
            try
            {
                return _httpSender.Post<Response<MoveToAccountKindResult>>(command, "accounting", "account", "moveToAccountKind");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Last operation on the account route; a new operation needs an async and a blocking
        /// method with the same operation name and response type, so the two forms stay aligned.
        /// </summary>
        public Task<Response<UpdateAccountNumberResult>> UpdateAccountNumberAsync(UpdateAccountNumberCommand command)
        {
            var result = _httpSender.PostAsync<Response<UpdateAccountNumberResult>>(command, "accounting", "account", "updateAccountNumber");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<UpdateAccountNumberResult> UpdateAccountNumber(UpdateAccountNumberCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateAccountNumberResult>>(command, "accounting", "account", "updateAccountNumber");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
