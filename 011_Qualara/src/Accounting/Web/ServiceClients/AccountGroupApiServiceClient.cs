/*
 * Sends account group create, delete, single get, paged get, system-name uniqueness check and
 * update operations to a remote service through the injected IHttpSender. Every operation comes in
 * an async form that returns the sender's task unawaited and a blocking form that logs any
 * exception as a warning before rethrowing it. Both forms of an operation post the same payload
 * with the same three strings, so they reach the same operation. Reads and the uniqueness check
 * are POSTs too. The class exposes itself as the async client through Service and keeps no state
 * of its own beyond what the base class holds.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    using System;
    using System.Threading.Tasks;

    using Core.Contract.Api.Response;
    using Core.Contract.Api.Response.Result;
    using Core.Contract.Logging;
    using Core.Contract.WebClient;

    /// <summary>
    /// ServiceClient of AccountGroupApiService.
    /// </summary>
    internal class AccountGroupApiServiceClient : WebClient<IAccountGroupApiServiceAsyncClient>, IAccountGroupApiServiceAsyncClient, IAccountGroupApiServiceClient
    {

        /// <summary>
        /// AccountGroupApiServiceClient Constructor.
        /// </summary>
        public AccountGroupApiServiceClient(WebClientConfiguration config, ILog<AccountGroupApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service.
        /// </summary>
        public override IAccountGroupApiServiceAsyncClient Service => this;

        /// <summary>
        /// CreateAccountGroupAsync.
        /// </summary>
        public Task<Response<CreateResult>> CreateAccountGroupAsync(CreateAccountGroupCommand command)
        {
            // The returned task is the sender's own; exceptions travel through it to the caller
            // and are not logged here.
            var response = _httpSender.PostAsync<Response<CreateResult>>(command, "accounting", "accountGroup","createAccountGroup");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// CreateAccountGroup.
        /// </summary>
        public Response<CreateResult> CreateAccountGroup(CreateAccountGroupCommand command)
        {
            try
            {
                // Uses the same strings as CreateAccountGroupAsync; changing the operation name in
                // one form without the other would split the two.
                return _httpSender.Post<Response<CreateResult>>(command, "accounting", "accountGroup","createAccountGroup");
            }
            catch (Exception ex)
            {
                // Writes the whole exception, stack trace included, at warning level so that
                // blocking failures leave a record.
                _log.Warn(ex.ToString());
                // A bare throw keeps the original exception and its stack, so callers handle the
                // sender's failure directly.
                throw;
            }
        }

        /// <summary>
        /// DeleteAccountGroupAsync.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteAccountGroupAsync(DeleteAccountGroupCommand command)
        {
            // Delete answers with a DeleteResultCode inside Response, not with a result object.
            var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "accounting", "accountGroup","deleteAccountGroup");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// DeleteAccountGroup.
        /// </summary>
        public Response<DeleteResultCode> DeleteAccountGroup(DeleteAccountGroupCommand command)
        {
            try
            {
                // Blocking delete; an exception is logged and rethrown by the catch below.
                return _httpSender.Post<Response<DeleteResultCode>>(command, "accounting", "accountGroup","deleteAccountGroup");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetAccountGroupAsync.
        /// </summary>
        public Task<Response<GetResult<AccountGroup>>> GetAccountGroupAsync(GetAccountGroupRequest request)
        {
            // Fetches a single group as GetResult of AccountGroup, sent as a POST with the request
            // as payload.
            var response = _httpSender.PostAsync<Response<GetResult<AccountGroup>>>(request, "accounting", "accountGroup","getAccountGroup");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// GetAccountGroup.
        /// </summary>
        public Response<GetResult<AccountGroup>> GetAccountGroup(GetAccountGroupRequest request)
        {
            try
            {
                // Blocking single get, same operation name as the async form.
                return _httpSender.Post<Response<GetResult<AccountGroup>>>(request, "accounting", "accountGroup","getAccountGroup");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetAccountGroupPageAsync.
        /// </summary>
        public Task<Response<AccountGroupPagedResult>> GetAccountGroupPageAsync(GetAccountGroupPageRequest request)
        {
            // Paged reads use their own AccountGroupPagedResult type instead of the generic list
            // result that the attachment client uses.
            var response = _httpSender.PostAsync<Response<AccountGroupPagedResult>>(request, "accounting", "accountGroup","getAccountGroupPage");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// GetAccountGroupPage.
        /// </summary>
        public Response<AccountGroupPagedResult> GetAccountGroupPage(GetAccountGroupPageRequest request)
        {
            try
            {
                // Blocking paged read; the caller gets the same Response shape as from the async
                // form.
                return _httpSender.Post<Response<AccountGroupPagedResult>>(request, "accounting", "accountGroup","getAccountGroupPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// IsAccountGroupSystemNameUniqueAsync.
        /// </summary>
        public Task<Response<bool>> IsAccountGroupSystemNameUniqueAsync(IsAccountGroupSystemNameUniqueRequest request)
        {
            // The uniqueness answer comes back as a bool inside Response, so callers must read the
            // wrapped value and not just the Response itself.
            var response = _httpSender.PostAsync<Response<bool>>(request, "accounting", "accountGroup","isAccountGroupSystemNameUnique");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// IsAccountGroupSystemNameUnique.
        /// </summary>
        public Response<bool> IsAccountGroupSystemNameUnique(IsAccountGroupSystemNameUniqueRequest request)
        {
            try
            {
                // Blocking uniqueness check against the same operation as the async form.
                return _httpSender.Post<Response<bool>>(request, "accounting", "accountGroup","isAccountGroupSystemNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// UpdateAccountGroupAsync.
        /// </summary>
        public Task<Response<Unit>> UpdateAccountGroupAsync(UpdateAccountGroupCommand command)
        {
            // Update returns Response of Unit, which carries no payload, so the Response itself is
            // all the caller gets back.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "accountGroup","updateAccountGroup");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// UpdateAccountGroup.
        /// </summary>
        public Response<Unit> UpdateAccountGroup(UpdateAccountGroupCommand command)
        {
            try
            {
                // Blocking update; as in every blocking method here, an exception is logged at
                // warning level and then rethrown unchanged.
                return _httpSender.Post<Response<Unit>>(command, "accounting", "accountGroup","updateAccountGroup");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

    }
}
