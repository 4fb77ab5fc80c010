/*
 * Sends account attachment create, delete and list operations to a remote service through the
 * injected IHttpSender. Each operation has an async form that returns the sender's task and a
 * blocking form. Both forms POST the same payload with the same three strings, and the list read
 * is sent as a POST too. The class implements both client interfaces and hands itself out as the
 * async one through Service. _httpSender and _log come from the base class, filled by the
 * constructor.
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
    /// ServiceClient of AccountAttachmentApiService.
    /// </summary>
    internal class AccountAttachmentApiServiceClient : WebClient<IAccountAttachmentApiServiceAsyncClient>, IAccountAttachmentApiServiceAsyncClient, IAccountAttachmentApiServiceClient
    {

        /// <summary>
        /// AccountAttachmentApiServiceClient Constructor.
        /// </summary>
        public AccountAttachmentApiServiceClient(WebClientConfiguration config, ILog<AccountAttachmentApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service.
        /// </summary>
        public override IAccountAttachmentApiServiceAsyncClient Service => this;

        /// <summary>
        /// CreateAccountAttachmentAsync.
        /// </summary>
        public Task<Response<CreateResult>> CreateAccountAttachmentAsync(CreateAccountAttachmentCommand command)
        {
            // The sender's task is returned without being awaited, so a failure reaches the caller
            // through that task and this class does not log it.
            var response = _httpSender.PostAsync<Response<CreateResult>>(command, "accounting", "accountAttachment","createAccountAttachment");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// CreateAccountAttachment.
        /// </summary>
        public Response<CreateResult> CreateAccountAttachment(CreateAccountAttachmentCommand command)
        {
            try
            {
                // Blocks until the sender returns and uses the same three strings as
                // CreateAccountAttachmentAsync, so both forms reach the same operation; renaming
                // one means renaming both.
                return _httpSender.Post<Response<CreateResult>>(command, "accounting", "accountAttachment","createAccountAttachment");
            }
            catch (Exception ex)
            {
                // Logs the full exception text, stack trace included, at warning level before
                // passing the failure on.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers see the sender's failure rather than a new one.
                throw;
            }
        }

        /// <summary>
        /// DeleteAccountAttachmentAsync.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteAccountAttachmentAsync(DeleteAccountAttachmentCommand command)
        {
            // The result is a DeleteResultCode wrapped in Response rather than a result object,
            // and like every async method here it is handed back unawaited.
            var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "accounting", "accountAttachment","deleteAccountAttachment");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// DeleteAccountAttachment.
        /// </summary>
        public Response<DeleteResultCode> DeleteAccountAttachment(DeleteAccountAttachmentCommand command)
        {
            try
            {
                // Blocking counterpart of DeleteAccountAttachmentAsync, posting to the same
                // operation name.
                return _httpSender.Post<Response<DeleteResultCode>>(command, "accounting", "accountAttachment","deleteAccountAttachment");
            }
            catch (Exception ex)
            {
                // Same pattern as the other blocking calls: log at warning level, then rethrow
                // unchanged.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetAccountAttachmentsAsync.
        /// </summary>
        public Task<Response<GetListResult<AccountAttachment>>> GetAccountAttachmentsAsync(GetAccountAttachmentsRequest request)
        {
            // This read still goes out as a POST, with the request object as the payload, and
            // yields a list result of AccountAttachment.
            var response = _httpSender.PostAsync<Response<GetListResult<AccountAttachment>>>(request, "accounting", "accountAttachment","getAccountAttachments");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// GetAccountAttachments.
        /// </summary>
        public Response<GetListResult<AccountAttachment>> GetAccountAttachments(GetAccountAttachmentsRequest request)
        {
            try
            {
                // Blocking form of the list read; an exception from the sender is logged below and
                // rethrown.
                return _httpSender.Post<Response<GetListResult<AccountAttachment>>>(request, "accounting", "accountAttachment","getAccountAttachments");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

    }
}
