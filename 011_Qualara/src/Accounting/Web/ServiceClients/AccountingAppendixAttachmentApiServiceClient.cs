/*
 * Forwards each accounting appendix attachment operation to a remote accounting service over HTTP
 * POST. Every operation comes in two forms: an asynchronous one that returns the sender's task,
 * and a blocking one that returns the decoded response. Both forms of an operation post the same
 * request or command object with the same three route strings, so they reach one endpoint and
 * differ only in how the caller waits and how failures surface. The blocking forms log a warning
 * before rethrowing, while the asynchronous forms return the task without logging. No state is
 * held beyond the inherited sender and logger.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One object implements both the asynchronous and the blocking client interfaces, while the
    /// base class is typed by the asynchronous interface alone.
    /// </summary>
    internal class AccountingAppendixAttachmentApiServiceClient
        : WebClient<IAccountingAppendixAttachmentApiServiceAsyncClient>, IAccountingAppendixAttachmentApiServiceAsyncClient, IAccountingAppendixAttachmentApiServiceClient
    {
        /// <summary>
        /// Does no work of its own: configuration, logger and sender all go to the base, and the
        /// methods below reach the sender and logger through the inherited _httpSender and _log
        /// members.
        /// </summary>
        public AccountingAppendixAttachmentApiServiceClient(WebClientConfiguration config, ILog<AccountingAppendixAttachmentApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returns the instance itself, so code that goes through the base class's Service property
        /// runs the asynchronous methods of this same object.
        /// </summary>
        public override IAccountingAppendixAttachmentApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// The route is the service area, then the controller, then the action, and the action is
        /// the camel-cased method name without Async. It must match the string in the blocking
        /// CheckAccountingAppendixAttachmentsExists, or the two forms would reach different
        /// endpoints.
        /// </summary>
        public Task<Response<bool>> CheckAccountingAppendixAttachmentsExistsAsync(CheckAccountingAppendixAttachmentsExistsRequest request)
        {
            var response = _httpSender.PostAsync<Response<bool>>(request, "accounting", "accountingAppendixAttachment", "checkAccountingAppendixAttachmentsExists");
            response.ConfigureAwait(false);
            // Failures from the post are not caught here; they surface only when the caller awaits
            // the task, and nothing is logged.
            return response;
            }

        public Response<bool> CheckAccountingAppendixAttachmentsExists(CheckAccountingAppendixAttachmentsExistsRequest request)
        {
            // The catch writes the exception's full text, stack trace included, as a warning. The
            // bare throw then rethrows that same exception with its original stack, so callers see
            // the sender's failure rather than one raised in this method.
            try
                {
                    return _httpSender.Post<Response<bool>>(request, "accounting", "accountingAppendixAttachment", "checkAccountingAppendixAttachmentsExists");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Creates are posted with the command as the body, and the int in the envelope is whatever
        /// the endpoint returns for the create.
        /// </summary>
        public Task<Response<int>> CreateAccountingAppendixAttachmentAsync(CreateAccountingAppendixAttachmentCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "accounting", "accountingAppendixAttachment", "createAccountingAppendixAttachment");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<int> CreateAccountingAppendixAttachment(CreateAccountingAppendixAttachmentCommand command)
        {
            try
                {
                    return _httpSender.Post<Response<int>>(command, "accounting", "accountingAppendixAttachment", "createAccountingAppendixAttachment");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Any exception from the sender reaches the caller through the task; the DeleteResultCode
        /// is only what the endpoint put in its reply.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteAccountingAppendixAttachmentAsync(DeleteAccountingAppendixAttachmentCommand command)
        {
            var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "accounting", "accountingAppendixAttachment", "deleteAccountingAppendixAttachment");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<DeleteResultCode> DeleteAccountingAppendixAttachment(DeleteAccountingAppendixAttachmentCommand command)
        {
            try
                {
                    return _httpSender.Post<Response<DeleteResultCode>>(command, "accounting", "accountingAppendixAttachment", "deleteAccountingAppendixAttachment");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// A single-item read still goes out as POST, so the request object travels in the body,
        /// and the item comes back wrapped in GetResult inside the envelope.
        /// </summary>
        public Task<Response<GetResult<AccountingAppendixAttachment>>> GetAccountingAppendixAttachmentAsync(GetAccountingAppendixAttachmentRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<AccountingAppendixAttachment>>>(request, "accounting", "accountingAppendixAttachment", "getAccountingAppendixAttachment");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<GetResult<AccountingAppendixAttachment>> GetAccountingAppendixAttachment(GetAccountingAppendixAttachmentRequest request)
        {
            try
                {
                    return _httpSender.Post<Response<GetResult<AccountingAppendixAttachment>>>(request, "accounting", "accountingAppendixAttachment", "getAccountingAppendixAttachment");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        public Task<Response<AccountingAppendixAttachmentPagedResult>> GetAccountingAppendixAttachmentPageAsync(GetAccountingAppendixAttachmentPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<AccountingAppendixAttachmentPagedResult>>(request, "accounting", "accountingAppendixAttachment", "getAccountingAppendixAttachmentPage");
            response.ConfigureAwait(false);
            return response;
            }

        /// <summary>
        /// Same endpoint as GetAccountingAppendixAttachmentPageAsync; paging values come from the
        /// request object and are not checked here.
        /// </summary>
        public Response<AccountingAppendixAttachmentPagedResult> GetAccountingAppendixAttachmentPage(GetAccountingAppendixAttachmentPageRequest request)
        {
            try
                {
                    return _httpSender.Post<Response<AccountingAppendixAttachmentPagedResult>>(request, "accounting", "accountingAppendixAttachment", "getAccountingAppendixAttachmentPage");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        public Task<Response<GetAccountingAppendixAttachmentsResult>> GetAccountingAppendixAttachmentsAsync(GetAccountingAppendixAttachmentsRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetAccountingAppendixAttachmentsResult>>(request, "accounting", "accountingAppendixAttachment", "getAccountingAppendixAttachments");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<GetAccountingAppendixAttachmentsResult> GetAccountingAppendixAttachments(GetAccountingAppendixAttachmentsRequest request)
        {
            try
                {
                    return _httpSender.Post<Response<GetAccountingAppendixAttachmentsResult>>(request, "accounting", "accountingAppendixAttachment", "getAccountingAppendixAttachments");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// The generic argument Unit gives the update no result value, so callers learn the outcome
        /// from the envelope alone.
        /// </summary>
        public Task<Response<Unit>> UpdateAccountingAppendixAttachmentAsync(UpdateAccountingAppendixAttachmentCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "accountingAppendixAttachment", "updateAccountingAppendixAttachment");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<Unit> UpdateAccountingAppendixAttachment(UpdateAccountingAppendixAttachmentCommand command)
        {
            try
                {
                    return _httpSender.Post<Response<Unit>>(command, "accounting", "accountingAppendixAttachment", "updateAccountingAppendixAttachment");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

    }
}
