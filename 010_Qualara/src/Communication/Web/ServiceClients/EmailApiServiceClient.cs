/*
 * Declares the caller-side contract for the email service. It covers sending, queueing and
 * resending messages, reading emails, queue items and SMTP properties, and starting, reading and
 * aborting bulk send operations. Reads take a Request type, writes take a Command type, and each
 * result comes back wrapped in Response<T>. IEmailApiServiceAsyncClient extends
 * IEmailApiServiceClient and adds a Task-returning twin with the same parameter for each
 * synchronous member, so an implementer of the async interface must supply both forms.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.BulkOperations.Models;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// Every member here carries MustUseReturnValue. A new member should follow suit and also get
    /// an Async twin in IEmailApiServiceAsyncClient with the same parameter type.
    /// </summary>
    public interface IEmailApiServiceClient
    {
        /// <summary>
        /// The bulk-send group returns three different shapes: start yields a bare int, this read
        /// yields a BulkSendEmailsOperation inside GetResult, and abort yields a result code.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<BulkSendEmailsOperation>> GetBulkSendEmailsOperation(GetBulkSendEmailsOperationRequest request);

        [MustUseReturnValue]
        Response<List<int>> GetEmailIds(GetEmailIdsRequest request);

        [MustUseReturnValue]
        Response<EmailQueueItemPagedResult> GetEmailQueueItemPage(GetEmailQueueItemPageRequest request);

        /// <summary>
        /// Each entry pairs an int key with an EmailEntity, so results can be matched by key rather
        /// than by position in the list.
        /// </summary>
        [MustUseReturnValue]
        Response<List<KeyedResult<int, EmailEntity>>> GetEmailsByIds(GetEmailsByIdsRequest request);

        [MustUseReturnValue]
        Response<GetResult<int>> GetEmailsCount(GetEmailsCountRequest request);

        [MustUseReturnValue]
        Response<EmailsPagedResult> GetEmailsPage(GetEmailsPageRequest request);

        [MustUseReturnValue]
        Response<IStreamWithMetadata> GetEmailStream(GetEmailStreamRequest request);

        [MustUseReturnValue]
        Response<GetSmtpPropertiesResult> GetSmtpProperties(GetSmtpPropertiesRequest request);

        [MustUseReturnValue]
        Response<QueueEmailResult> QueueEmail(QueueEmailCommand command);

        [MustUseReturnValue]
        Response<QueueEmailWithReportResult> QueueEmailWithReport(QueueEmailWithReportCommand command);

        [MustUseReturnValue]
        Response<RequestAbortBulkSendEmailOperationResultCode> RequestAbortBulkSendEmailOperation(RequestAbortBulkSendEmailOperationCommand command);

        /// <summary>
        /// Resending yields SendEmailsOperationResult, not the SendEmailResult shared by the
        /// single-send members below.
        /// </summary>
        [MustUseReturnValue]
        Response<SendEmailsOperationResult> ResendEmailMessages(ResendEmailMessagesCommand command);

        /// <summary>
        /// This member and the next four all return SendEmailResult, so their outcomes can be
        /// handled alike. They differ only in the command that describes what is sent.
        /// </summary>
        [MustUseReturnValue]
        Response<SendEmailResult> SendEmailMessage(SendEmailMessageCommand command);

        [MustUseReturnValue]
        Response<SendEmailResult> SendEmailWithAttachments(SendEmailWithAttachmentsCommand command);

        /// <summary>
        /// "Sync" here is part of the operation name, not the calling style, since the async
        /// interface still exposes SendEmailWithAttachmentsSyncAsync.
        /// </summary>
        [MustUseReturnValue]
        Response<SendEmailResult> SendEmailWithAttachmentsSync(SendEmailWithAttachmentsSyncCommand command);
        
        [MustUseReturnValue]
        Response<SendEmailResult> SendMediaByEmail(SendMediaByEmailCommand command);

        [MustUseReturnValue]
        Response<SendEmailResult> SendServiceEmail(SendServiceEmailCommand command);

        [MustUseReturnValue]
        Response<int> StartBulkSendEmailsOperation(StartBulkSendEmailsOperationCommand command);
    }

    /// <summary>
    /// Because it inherits every synchronous member, this interface can be passed wherever
    /// IEmailApiServiceClient is expected.
    /// </summary>
    public interface IEmailApiServiceAsyncClient : IEmailApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetResult<BulkSendEmailsOperation>>> GetBulkSendEmailsOperationAsync(GetBulkSendEmailsOperationRequest request);

        [MustUseReturnValue]
        Task<Response<List<int>>> GetEmailIdsAsync(GetEmailIdsRequest request);

        [MustUseReturnValue]
        Task<Response<EmailQueueItemPagedResult>> GetEmailQueueItemPageAsync(GetEmailQueueItemPageRequest request);

        [MustUseReturnValue]
        Task<Response<List<KeyedResult<int, EmailEntity>>>> GetEmailsByIdsAsync(GetEmailsByIdsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<int>>> GetEmailsCountAsync(GetEmailsCountRequest request);

        [MustUseReturnValue]
        Task<Response<EmailsPagedResult>> GetEmailsPageAsync(GetEmailsPageRequest request);

        [MustUseReturnValue]
        Task<Response<IStreamWithMetadata>> GetEmailStreamAsync(GetEmailStreamRequest request);

        [MustUseReturnValue]
        Task<Response<GetSmtpPropertiesResult>> GetSmtpPropertiesAsync(GetSmtpPropertiesRequest request);

        [MustUseReturnValue]
        Task<Response<QueueEmailResult>> QueueEmailAsync(QueueEmailCommand command);

        [MustUseReturnValue]
        Task<Response<QueueEmailWithReportResult>> QueueEmailWithReportAsync(QueueEmailWithReportCommand command);

        [MustUseReturnValue]
        Task<Response<RequestAbortBulkSendEmailOperationResultCode>> RequestAbortBulkSendEmailOperationAsync(RequestAbortBulkSendEmailOperationCommand command);

        [MustUseReturnValue]
        Task<Response<SendEmailsOperationResult>> ResendEmailMessagesAsync(ResendEmailMessagesCommand command);

        [MustUseReturnValue]
        Task<Response<SendEmailResult>> SendEmailMessageAsync(SendEmailMessageCommand command);

        [MustUseReturnValue]
        Task<Response<SendEmailResult>> SendEmailWithAttachmentsAsync(SendEmailWithAttachmentsCommand command);

        [MustUseReturnValue]
        Task<Response<SendEmailResult>> SendEmailWithAttachmentsSyncAsync(SendEmailWithAttachmentsSyncCommand command);

        [MustUseReturnValue]
        Task<Response<SendEmailResult>> SendMediaByEmailAsync(SendMediaByEmailCommand command);

        [MustUseReturnValue]
        Task<Response<SendEmailResult>> SendServiceEmailAsync(SendServiceEmailCommand command);

        [MustUseReturnValue]
        Task<Response<int>> StartBulkSendEmailsOperationAsync(StartBulkSendEmailsOperationCommand command);
    }
}
