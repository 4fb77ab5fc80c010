/*
 * Sends accounting attachment commands and queries to a remote service through the shared HTTP
 * sender, offering each of three operations (create, delete, list) as both an asynchronous and a
 * synchronous call. The two variants of an operation post the same body with the same three names,
 * so they reach one endpoint. They differ only in how failure surfaces. The synchronous call logs
 * the exception as a warning before rethrowing it. The asynchronous call returns the sender's task
 * as it is, so faults reach whoever awaits it without being logged here.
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
    /// One object fulfils both the async and the sync client contracts, and it is also the async
    /// service type given to the generic base.
    /// </summary>
    internal class AccountAttachmentApiServiceClient : WebClient<IAccountAttachmentApiServiceAsyncClient>,
    IAccountAttachmentApiServiceAsyncClient, IAccountAttachmentApiServiceClient
    {
        /// <summary>
        /// The class-typed logger is handed to the base as a plain ILog; _log and _httpSender used
        /// below are not declared in this class and come from the base.
        /// </summary>
        public AccountAttachmentApiServiceClient(WebClientConfiguration config, ILog<AccountAttachmentApiServiceClient> log, IHttpSender httpSender)
            : base(config, (ILog)log, httpSender) { }

        /// <summary>
        /// Returns the instance itself, so calls made through Service land on the methods of this
        /// class.
        /// </summary>
        public override IAccountAttachmentApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        public Task<Response<CreateResult>> CreateAccountAttachmentAsync(CreateAccountAttachmentCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateResult>>(
                command,
                "accounting",
                "accountAttachment",
                "createAccountAttachment"
            );
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateAccountAttachment(CreateAccountAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(
                    command,
                    "accounting",
                    "accountAttachment",
                    "createAccountAttachment"
                );
            }
            catch (Exception e)
            {
                // Writes the full exception text, stack included, at warning level; the bare throw
                // that follows rethrows the original exception with its stack trace intact.
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<DeleteResultCode>> DeleteAccountAttachmentAsync(DeleteAccountAttachmentCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(
                command,
                "accounting",
                "accountAttachment",
                "deleteAccountAttachment"
            );
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DeleteResultCode> DeleteAccountAttachment(DeleteAccountAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(
                    command,
                    "accounting",
                    "accountAttachment",
                    "deleteAccountAttachment"
                );
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<GetListResult<AccountAttachment>>> GetAccountAttachmentsAsync(GetAccountAttachmentsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<AccountAttachment>>>(
                request,
                "accounting",
                "accountAttachment",
                "getAccountAttachments"
            );
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetListResult<AccountAttachment>> GetAccountAttachments(GetAccountAttachmentsRequest request)
        {
            try
            {
                // Even this read is sent as a POST, with the request object as the body.
                return _httpSender.Post<Response<GetListResult<AccountAttachment>>>(
                    request,
                    "accounting",
                    "accountAttachment",
                    "getAccountAttachments"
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
