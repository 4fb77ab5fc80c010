/*
 * Forwards each email operation to a remote service over HTTP, with a task-returning and a
 * blocking method for every operation. Each method hands its request or command object to the
 * shared IHttpSender, along with the segments "communication" and "email" and a camel-case
 * operation name matching the method name. It returns the deserialized Response unchanged.
 * Blocking methods log the full exception text as a warning and rethrow it. Task-returning methods
 * return the sender's task without any logging. The class keeps no state of its own beyond what it
 * passes to its base class.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

#nullable enable

using System;
using System.Collections.Generic;
using System.Threading.Tasks;



namespace Qualara.Communication.Web.ServiceClients
{

/// <summary>
/// One instance serves both the async and the blocking client interfaces. The base class is typed
/// on the async interface, and Service below returns this object as that interface.
/// </summary>
internal class EmailApiServiceClient : WebClient<IEmailApiServiceAsyncClient>, IEmailApiServiceAsyncClient, IEmailApiServiceClient
{
    /// <summary>
    /// Passes configuration, logger and sender straight to the base class, which holds the _log and
    /// _httpSender fields used by every method below. Nothing is checked for null here.
    /// </summary>
    public EmailApiServiceClient(WebClientConfiguration config,
        ILog<EmailApiServiceClient> log,
        IHttpSender httpSender
    ) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Exposes this instance through the base class's Service member, so code holding only the base
    /// type still reaches the async methods defined in this class.
    /// </summary>
    public override IEmailApiServiceAsyncClient Service => this;

    /// <summary>
    /// Posts the request and reads the reply as a Response wrapping GetResult of
    /// BulkSendEmailsOperation. The task comes straight from the sender, so it completes or faults
    /// exactly when the sender's task does.
    /// </summary>
    public Task<Response<GetResult<BulkSendEmailsOperation>>> GetBulkSendEmailsOperationAsync(GetBulkSendEmailsOperationRequest request)
    {
        Task<Response<GetResult<BulkSendEmailsOperation>>> result = _httpSender.PostAsync<Response<GetResult<BulkSendEmailsOperation>>>(request, "communication", "email", "getBulkSendEmailsOperation");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Waits for the reply and returns it as received. Logging happens only when an exception
    /// escapes; a Response that comes back normally is never inspected or logged.
    /// </summary>
    public Response<GetResult<BulkSendEmailsOperation>> GetBulkSendEmailsOperation(GetBulkSendEmailsOperationRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<BulkSendEmailsOperation>>>(request, "communication", "email", "getBulkSendEmailsOperation");
        }
        catch(Exception ex)
        {
            // ToString gives the exception's type, message, stack trace and inner exceptions. The
            // bare throw that follows rethrows the same exception with its stack trace intact, so
            // logging never swallows a failure.
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The reply is read as a Response wrapping a plain List of int, with no GetResult layer,
    /// unlike the single-value lookups in this class.
    /// </summary>
    public Task<Response<List<int>>> GetEmailIdsAsync(GetEmailIdsRequest request)
    {
        Task<Response<List<int>>> result = _httpSender.PostAsync<Response<List<int>>>(request, "communication", "email", "getEmailIds");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Blocking twin of GetEmailIdsAsync: same operation name and result type, but it waits for the
    /// reply and logs any exception before passing it on.
    /// </summary>
    public Response<List<int>> GetEmailIds(GetEmailIdsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<List<int>>>(request, "communication", "email", "getEmailIds");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Reads the reply as an EmailQueueItemPagedResult; any paging values travel inside the request
    /// object, because this method adds nothing to it.
    /// </summary>
    public Task<Response<EmailQueueItemPagedResult>> GetEmailQueueItemPageAsync(GetEmailQueueItemPageRequest request)
    {
        Task<Response<EmailQueueItemPagedResult>> result = _httpSender.PostAsync<Response<EmailQueueItemPagedResult>>(request, "communication", "email", "getEmailQueueItemPage");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<EmailQueueItemPagedResult> GetEmailQueueItemPage(GetEmailQueueItemPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<EmailQueueItemPagedResult>>(request, "communication", "email", "getEmailQueueItemPage");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Each entry of the returned list is a KeyedResult pairing an int key with an EmailEntity, so
    /// every entity arrives tagged with its key.
    /// </summary>
    public Task<Response<List<KeyedResult<int, EmailEntity>>>> GetEmailsByIdsAsync(GetEmailsByIdsRequest request)
    {
        Task<Response<List<KeyedResult<int, EmailEntity>>>> result = _httpSender.PostAsync<Response<List<KeyedResult<int, EmailEntity>>>>(request, "communication", "email", "getEmailsByIds");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<List<KeyedResult<int, EmailEntity>>> GetEmailsByIds(GetEmailsByIdsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<List<KeyedResult<int, EmailEntity>>>>(request, "communication", "email", "getEmailsByIds");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The count comes back wrapped twice, in GetResult and then in Response, so callers unwrap
    /// both layers to reach the int.
    /// </summary>
    public Task<Response<GetResult<int>>> GetEmailsCountAsync(GetEmailsCountRequest request)
    {
        Task<Response<GetResult<int>>> result = _httpSender.PostAsync<Response<GetResult<int>>>(request, "communication", "email", "getEmailsCount");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<GetResult<int>> GetEmailsCount(GetEmailsCountRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<int>>>(request, "communication", "email", "getEmailsCount");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Works like GetEmailQueueItemPageAsync, but reads an EmailsPagedResult from the getEmailsPage
    /// operation.
    /// </summary>
    public Task<Response<EmailsPagedResult>> GetEmailsPageAsync(GetEmailsPageRequest request)
    {
        Task<Response<EmailsPagedResult>> result = _httpSender.PostAsync<Response<EmailsPagedResult>>(request, "communication", "email", "getEmailsPage");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<EmailsPagedResult> GetEmailsPage(GetEmailsPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<EmailsPagedResult>>(request, "communication", "email", "getEmailsPage");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The only pair that calls the sender's stream methods instead of Post. The sender fixes the
    /// result type to Response of IStreamWithMetadata, so no type argument is given.
    /// </summary>
    public Task<Response<IStreamWithMetadata>> GetEmailStreamAsync(GetEmailStreamRequest request)
    {
        Task<Response<IStreamWithMetadata>> result = _httpSender.GetStreamAsync(request, "communication", "email", "getEmailStream");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Returns the stream response as received; this method neither reads nor disposes the stream,
    /// leaving both to the caller.
    /// </summary>
    public Response<IStreamWithMetadata> GetEmailStream(GetEmailStreamRequest request)
    {
        try
        {
            return _httpSender.GetStream(request, "communication", "email", "getEmailStream");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Sends a GetSmtpPropertiesRequest and reads a GetSmtpPropertiesResult; this class adds
    /// nothing to the request before posting it.
    /// </summary>
    public Task<Response<GetSmtpPropertiesResult>> GetSmtpPropertiesAsync(GetSmtpPropertiesRequest request)
    {
        Task<Response<GetSmtpPropertiesResult>> result = _httpSender.PostAsync<Response<GetSmtpPropertiesResult>>(request, "communication", "email", "getSmtpProperties");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<GetSmtpPropertiesResult> GetSmtpProperties(GetSmtpPropertiesRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetSmtpPropertiesResult>>(request, "communication", "email", "getSmtpProperties");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// From here on, every method takes a command object instead of a request, but follows the same
    /// Post path; this one uses the operation name queueEmail.
    /// </summary>
    public Task<Response<QueueEmailResult>> QueueEmailAsync(QueueEmailCommand command)
    {
        Task<Response<QueueEmailResult>> result = _httpSender.PostAsync<Response<QueueEmailResult>>(command, "communication", "email", "queueEmail");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<QueueEmailResult> QueueEmail(QueueEmailCommand command)
    {
        try
        {
            return _httpSender.Post<Response<QueueEmailResult>>(command, "communication", "email", "queueEmail");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Differs from QueueEmailAsync only in its command type, its result type
    /// QueueEmailWithReportResult and its operation name queueEmailWithReport.
    /// </summary>
    public Task<Response<QueueEmailWithReportResult>> QueueEmailWithReportAsync(QueueEmailWithReportCommand command)
    {
        Task<Response<QueueEmailWithReportResult>> result = _httpSender.PostAsync<Response<QueueEmailWithReportResult>>(command, "communication", "email", "queueEmailWithReport");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<QueueEmailWithReportResult> QueueEmailWithReport(QueueEmailWithReportCommand command)
    {
        try
        {
            return _httpSender.Post<Response<QueueEmailWithReportResult>>(command, "communication", "email", "queueEmailWithReport");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The reply's payload is the RequestAbortBulkSendEmailOperationResultCode itself, with no
    /// GetResult wrapper, so callers read that code directly from the Response.
    /// </summary>
    public Task<Response<RequestAbortBulkSendEmailOperationResultCode>> RequestAbortBulkSendEmailOperationAsync(RequestAbortBulkSendEmailOperationCommand command)
    {
        Task<Response<RequestAbortBulkSendEmailOperationResultCode>> result = _httpSender.PostAsync<Response<RequestAbortBulkSendEmailOperationResultCode>>(command, "communication", "email", "requestAbortBulkSendEmailOperation");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<RequestAbortBulkSendEmailOperationResultCode> RequestAbortBulkSendEmailOperation(RequestAbortBulkSendEmailOperationCommand command)
    {
        try
        {
            return _httpSender.Post<Response<RequestAbortBulkSendEmailOperationResultCode>>(command, "communication", "email", "requestAbortBulkSendEmailOperation");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Resending reads a SendEmailsOperationResult rather than the SendEmailResult returned by the
    /// send methods below.
    /// </summary>
    public Task<Response<SendEmailsOperationResult>> ResendEmailMessagesAsync(ResendEmailMessagesCommand command)
    {
        Task<Response<SendEmailsOperationResult>> result = _httpSender.PostAsync<Response<SendEmailsOperationResult>>(command, "communication", "email", "resendEmailMessages");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<SendEmailsOperationResult> ResendEmailMessages(ResendEmailMessagesCommand command)
    {
        try
        {
            return _httpSender.Post<Response<SendEmailsOperationResult>>(command, "communication", "email", "resendEmailMessages");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// SendEmailMessage, SendEmailWithAttachments, SendEmailWithAttachmentsSync, SendMediaByEmail
    /// and SendServiceEmail all read the same SendEmailResult type. They differ only in command
    /// type and operation name.
    /// </summary>
    public Task<Response<SendEmailResult>> SendEmailMessageAsync(SendEmailMessageCommand command)
    {
        Task<Response<SendEmailResult>> result = _httpSender.PostAsync<Response<SendEmailResult>>(command, "communication", "email", "sendEmailMessage");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<SendEmailResult> SendEmailMessage(SendEmailMessageCommand command)
    {
        try
        {
            return _httpSender.Post<Response<SendEmailResult>>(command, "communication", "email", "sendEmailMessage");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<SendEmailResult>> SendEmailWithAttachmentsAsync(SendEmailWithAttachmentsCommand command)
    {
        Task<Response<SendEmailResult>> result = _httpSender.PostAsync<Response<SendEmailResult>>(command, "communication", "email", "sendEmailWithAttachments");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<SendEmailResult> SendEmailWithAttachments(SendEmailWithAttachmentsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<SendEmailResult>>(command, "communication", "email", "sendEmailWithAttachments");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Despite the Sync in its name, this method returns a task. Sync belongs to the remote
    /// operation name sendEmailWithAttachmentsSync; the blocking form is the
    /// SendEmailWithAttachmentsSync method below.
    /// </summary>
    public Task<Response<SendEmailResult>> SendEmailWithAttachmentsSyncAsync(SendEmailWithAttachmentsSyncCommand command)
    {
        Task<Response<SendEmailResult>> result = _httpSender.PostAsync<Response<SendEmailResult>>(command, "communication", "email", "sendEmailWithAttachmentsSync");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Blocks on the sendEmailWithAttachmentsSync operation; any exception is logged as a warning
    /// and rethrown unchanged.
    /// </summary>
    public Response<SendEmailResult> SendEmailWithAttachmentsSync(SendEmailWithAttachmentsSyncCommand command)
    {
        try
        {
            return _httpSender.Post<Response<SendEmailResult>>(command, "communication", "email", "sendEmailWithAttachmentsSync");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<SendEmailResult>> SendMediaByEmailAsync(SendMediaByEmailCommand command)
    {
        Task<Response<SendEmailResult>> result = _httpSender.PostAsync<Response<SendEmailResult>>(command, "communication", "email", "sendMediaByEmail");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<SendEmailResult> SendMediaByEmail(SendMediaByEmailCommand command)
    {
        try
        {
            return _httpSender.Post<Response<SendEmailResult>>(command, "communication", "email", "sendMediaByEmail");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<SendEmailResult>> SendServiceEmailAsync(SendServiceEmailCommand command)
    {
        Task<Response<SendEmailResult>> result = _httpSender.PostAsync<Response<SendEmailResult>>(command, "communication", "email", "sendServiceEmail");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<SendEmailResult> SendServiceEmail(SendServiceEmailCommand command)
    {
        try
        {
            return _httpSender.Post<Response<SendEmailResult>>(command, "communication", "email", "sendServiceEmail");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The reply is read as a Response of a bare int with no GetResult wrapper, and the int is
    /// passed on without being checked.
    /// </summary>
    public Task<Response<int>> StartBulkSendEmailsOperationAsync(StartBulkSendEmailsOperationCommand command)
    {
        Task<Response<int>> result = _httpSender.PostAsync<Response<int>>(command, "communication", "email", "startBulkSendEmailsOperation");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Blocking counterpart of StartBulkSendEmailsOperationAsync, posting the same command to
    /// startBulkSendEmailsOperation.
    /// </summary>
    public Response<int> StartBulkSendEmailsOperation(StartBulkSendEmailsOperationCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>(command, "communication", "email", "startBulkSendEmailsOperation");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

}

} // namespace Qualara.Communication.Web.ServiceClients
