/*
 * Exposes the incoming email message operations of the communication API as typed calls. Each call
 * is forwarded to an HTTP sender that the WebClient base class holds. Every operation comes as a
 * pair: an Async method that hands back the sender's PostAsync task as is, and a synchronous
 * method that calls Post, logs any exception as a warning and rethrows it. Both forms of a pair
 * pass the same request object, response type and three route strings. The first two strings are
 * the same for every operation here, so only the last string picks the operation, and this class
 * imposes no order between calls.
 */
using System;
using System.Threading.Tasks;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// The class implements both the async and the synchronous client interface itself, which lets
    /// the Service property return this same instance as the base's typed service.
    /// </summary>
    internal class IncomingEmailMessageApiServiceClient: WebClient<IIncomingEmailMessageApiServiceAsyncClient>, IIncomingEmailMessageApiServiceAsyncClient, IIncomingEmailMessageApiServiceClient
    {
        /// <summary>
        /// The configuration, typed log and sender go straight to the base constructor; the _log
        /// and _httpSender members used below are reached through the base class.
        /// </summary>
        public IncomingEmailMessageApiServiceClient(WebClientConfiguration config, ILog<IncomingEmailMessageApiServiceClient> log, IHttpSender httpSender): base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Returning this means callers going through the base's Service reach the methods defined
        /// below, with no separate proxy object.
        /// </summary>
        public override IIncomingEmailMessageApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// The task comes from PostAsync unwrapped: no try/catch surrounds it, so a failure reaches
        /// the caller directly and nothing is logged, unlike the synchronous twin below. The route
        /// is "communication", "incomingEmailMessage", then the operation name. The response wraps
        /// Unit, so success carries no data beyond the Response itself.
        /// </summary>
        public Task<Response<Unit>> AddIncomingEmailMessageLogEntryAsync(AddIncomingEmailMessageLogEntryCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command,"communication","incomingEmailMessage", "addIncomingEmailMessageLogEntry");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous form of the same route and response type. The Response from Post is returned
        /// without inspection, so any checking of its status is left to the caller or to the
        /// sender.
        /// </summary>
        public Response<Unit> AddIncomingEmailMessageLogEntry(AddIncomingEmailMessageLogEntryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,"communication","incomingEmailMessage", "addIncomingEmailMessageLogEntry");
            }
            catch(Exception ex)
            {
                // ex.ToString() puts the exception type, message, inner exceptions and stack trace
                // into a single warning entry.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers still see the sender's failure and the log entry is an extra record, not
                // a replacement. Every synchronous method below repeats this log-and-rethrow step.
                throw;
            }
        }

        /// <summary>
        /// Approval and the rejection call further down share the
        /// IncomingEmailMessageApprovalResultCode result type, so callers can handle both answers
        /// with one code path. The code arrives wrapped in CommandResult inside Response.
        /// </summary>
        public Task<Response<CommandResult<IncomingEmailMessageApprovalResultCode>>> ApproveIncomingEmailMessageAsync(ApproveIncomingEmailMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<CommandResult<IncomingEmailMessageApprovalResultCode>>>(command,"communication","incomingEmailMessage", "approveIncomingEmailMessage");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Same approval call made synchronous; exceptions pass through the warn-and-rethrow step
        /// before reaching the caller.
        /// </summary>
        public Response<CommandResult<IncomingEmailMessageApprovalResultCode>> ApproveIncomingEmailMessage(ApproveIncomingEmailMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CommandResult<IncomingEmailMessageApprovalResultCode>>>(command,"communication","incomingEmailMessage", "approveIncomingEmailMessage");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The bulk variant posts to its own route, "bulkStartIncomingEmailMessageDataExtraction",
        /// which is separate from the single-message start route further down, and it returns its
        /// own result type.
        /// </summary>
        public Task<Response<BulkStartIncomingEmailMessageDataExtractionResult>> BulkStartIncomingEmailMessageDataExtractionAsync(BulkStartIncomingEmailMessageDataExtractionCommand command)
        {
            var task = _httpSender.PostAsync<Response<BulkStartIncomingEmailMessageDataExtractionResult>>(command,"communication","incomingEmailMessage", "bulkStartIncomingEmailMessageDataExtraction");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous bulk start; a thrown exception is logged once here and then propagates
        /// unchanged.
        /// </summary>
        public Response<BulkStartIncomingEmailMessageDataExtractionResult> BulkStartIncomingEmailMessageDataExtraction(BulkStartIncomingEmailMessageDataExtractionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<BulkStartIncomingEmailMessageDataExtractionResult>>(command,"communication","incomingEmailMessage", "bulkStartIncomingEmailMessageDataExtraction");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Completion posts the command and yields CompleteIncomingEmailMessageResult; this class
        /// makes no decision about whether a message may be completed.
        /// </summary>
        public Task<Response<CompleteIncomingEmailMessageResult>> CompleteIncomingEmailMessageAsync(CompleteIncomingEmailMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<CompleteIncomingEmailMessageResult>>(command,"communication","incomingEmailMessage", "completeIncomingEmailMessage");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous completion. The route string must stay identical to the async twin's so that
        /// both forms reach the same server operation.
        /// </summary>
        public Response<CompleteIncomingEmailMessageResult> CompleteIncomingEmailMessage(CompleteIncomingEmailMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CompleteIncomingEmailMessageResult>>(command,"communication","incomingEmailMessage", "completeIncomingEmailMessage");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Copy returns a CopyIncomingEmailMessageResult. The command passes through unread, so any
        /// copy options live entirely in the command object.
        /// </summary>
        public Task<Response<CopyIncomingEmailMessageResult>> CopyIncomingEmailMessageAsync(CopyIncomingEmailMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<CopyIncomingEmailMessageResult>>(command,"communication","incomingEmailMessage", "copyIncomingEmailMessage");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous copy with the same log-and-rethrow handling.
        /// </summary>
        public Response<CopyIncomingEmailMessageResult> CopyIncomingEmailMessage(CopyIncomingEmailMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CopyIncomingEmailMessageResult>>(command,"communication","incomingEmailMessage", "copyIncomingEmailMessage");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The route name here is "createManualIncomingMessage", without "Email", so renaming the
        /// email routes by pattern would miss it. The result is the generic CreateResult rather
        /// than a dedicated type.
        /// </summary>
        public Task<Response<CreateResult>> CreateManualIncomingMessageAsync(CreateManualIncomingMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateResult>>(command,"communication","incomingEmailMessage", "createManualIncomingMessage");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous form of manual creation, with the same route string and the same
        /// CreateResult response.
        /// </summary>
        public Response<CreateResult> CreateManualIncomingMessage(CreateManualIncomingMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command,"communication","incomingEmailMessage", "createManualIncomingMessage");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Discard posts the command and returns a dedicated DiscardIncomingEmailMessageResult.
        /// </summary>
        public Task<Response<DiscardIncomingEmailMessageResult>> DiscardIncomingEmailMessageAsync(DiscardIncomingEmailMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<DiscardIncomingEmailMessageResult>>(command,"communication","incomingEmailMessage", "discardIncomingEmailMessage");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous discard; failures are logged as warnings, then rethrown.
        /// </summary>
        public Response<DiscardIncomingEmailMessageResult> DiscardIncomingEmailMessage(DiscardIncomingEmailMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DiscardIncomingEmailMessageResult>>(command,"communication","incomingEmailMessage", "discardIncomingEmailMessage");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads also travel through PostAsync, taking a Request object instead of a Command. The
        /// data requisition comes back wrapped in GetResult inside Response.
        /// </summary>
        public Task<Response<GetResult<ExtractIncomingEmailMessageDataRequisition>>> GetExtractIncomingEmailMessageDataRequisitionAsync(GetExtractIncomingEmailMessageDataRequisitionRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ExtractIncomingEmailMessageDataRequisition>>>(request,"communication","incomingEmailMessage", "getExtractIncomingEmailMessageDataRequisition");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous read of the extraction requisition, using the same POST route as the async
        /// form.
        /// </summary>
        public Response<GetResult<ExtractIncomingEmailMessageDataRequisition>> GetExtractIncomingEmailMessageDataRequisition(GetExtractIncomingEmailMessageDataRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ExtractIncomingEmailMessageDataRequisition>>>(request,"communication","incomingEmailMessage", "getExtractIncomingEmailMessageDataRequisition");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Single-message fetch, returning GetResult&lt;IncomingEmailMessage&gt;. No check on the
        /// GetResult is made here, so however the server reports a missing message reaches the
        /// caller unchanged.
        /// </summary>
        public Task<Response<GetResult<IncomingEmailMessage>>> GetIncomingEmailMessageAsync(GetIncomingEmailMessageRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<IncomingEmailMessage>>>(request,"communication","incomingEmailMessage", "getIncomingEmailMessage");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous fetch with the same warn-and-rethrow handling.
        /// </summary>
        public Response<GetResult<IncomingEmailMessage>> GetIncomingEmailMessage(GetIncomingEmailMessageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<IncomingEmailMessage>>>(request,"communication","incomingEmailMessage", "getIncomingEmailMessage");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetches the data extracted from a message, again as GetResult inside Response. It uses a
        /// separate route from the requisition read above.
        /// </summary>
        public Task<Response<GetResult<IncomingEmailMessageExtractedData>>> GetIncomingEmailMessageExtractedDataAsync(GetIncomingEmailMessageExtractedDataRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<IncomingEmailMessageExtractedData>>>(request,"communication","incomingEmailMessage", "getIncomingEmailMessageExtractedData");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous fetch of extracted data.
        /// </summary>
        public Response<GetResult<IncomingEmailMessageExtractedData>> GetIncomingEmailMessageExtractedData(GetIncomingEmailMessageExtractedDataRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<IncomingEmailMessageExtractedData>>>(request,"communication","incomingEmailMessage", "getIncomingEmailMessageExtractedData");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Any paging parameters live in the request object, which this method forwards unread. The
        /// page comes back as IncomingEmailMessagePagedResult.
        /// </summary>
        public Task<Response<IncomingEmailMessagePagedResult>> GetIncomingEmailMessagePageAsync(GetIncomingEmailMessagePageRequest request)
        {
            var task = _httpSender.PostAsync<Response<IncomingEmailMessagePagedResult>>(request,"communication","incomingEmailMessage", "getIncomingEmailMessagePage");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous page fetch; there is no paging logic on this side.
        /// </summary>
        public Response<IncomingEmailMessagePagedResult> GetIncomingEmailMessagePage(GetIncomingEmailMessagePageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IncomingEmailMessagePagedResult>>(request,"communication","incomingEmailMessage", "getIncomingEmailMessagePage");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reports a failed automatic run. Its answer is a CommandResult carrying a result code of
        /// its own type, unlike the dedicated result classes used by the two marking calls that
        /// follow.
        /// </summary>
        public Task<Response<CommandResult<MarkIncomingEmailMessageAutomaticProcessingFailedResultCode>>> MarkIncomingEmailMessageAutomaticProcessingFailedAsync(MarkIncomingEmailMessageAutomaticProcessingFailedCommand command)
        {
            var task = _httpSender.PostAsync<Response<CommandResult<MarkIncomingEmailMessageAutomaticProcessingFailedResultCode>>>(command,"communication","incomingEmailMessage", "markIncomingEmailMessageAutomaticProcessingFailed");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous form of the failure report.
        /// </summary>
        public Response<CommandResult<MarkIncomingEmailMessageAutomaticProcessingFailedResultCode>> MarkIncomingEmailMessageAutomaticProcessingFailed(MarkIncomingEmailMessageAutomaticProcessingFailedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CommandResult<MarkIncomingEmailMessageAutomaticProcessingFailedResultCode>>>(command,"communication","incomingEmailMessage", "markIncomingEmailMessageAutomaticProcessingFailed");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Marks a message for automatic processing; the result type is specific to this route.
        /// </summary>
        public Task<Response<MarkIncomingEmailMessageForAutomaticProcessingResult>> MarkIncomingEmailMessageForAutomaticProcessingAsync(MarkIncomingEmailMessageForAutomaticProcessingCommand command)
        {
            var task = _httpSender.PostAsync<Response<MarkIncomingEmailMessageForAutomaticProcessingResult>>(command,"communication","incomingEmailMessage", "markIncomingEmailMessageForAutomaticProcessing");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous form, with the same route and the same result type.
        /// </summary>
        public Response<MarkIncomingEmailMessageForAutomaticProcessingResult> MarkIncomingEmailMessageForAutomaticProcessing(MarkIncomingEmailMessageForAutomaticProcessingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<MarkIncomingEmailMessageForAutomaticProcessingResult>>(command,"communication","incomingEmailMessage", "markIncomingEmailMessageForAutomaticProcessing");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Counterpart route for manual processing, with its own result type.
        /// </summary>
        public Task<Response<MarkIncomingEmailMessageForManualProcessingResult>> MarkIncomingEmailMessageForManualProcessingAsync(MarkIncomingEmailMessageForManualProcessingCommand command)
        {
            var task = _httpSender.PostAsync<Response<MarkIncomingEmailMessageForManualProcessingResult>>(command,"communication","incomingEmailMessage", "markIncomingEmailMessageForManualProcessing");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous manual marking with the same log-and-rethrow handling.
        /// </summary>
        public Response<MarkIncomingEmailMessageForManualProcessingResult> MarkIncomingEmailMessageForManualProcessing(MarkIncomingEmailMessageForManualProcessingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<MarkIncomingEmailMessageForManualProcessingResult>>(command,"communication","incomingEmailMessage", "markIncomingEmailMessageForManualProcessing");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Rejection returns the same approval result code type as
        /// ApproveIncomingEmailMessageAsync, but it is posted to its own
        /// "rejectIncomingEmailMessage" route.
        /// </summary>
        public Task<Response<CommandResult<IncomingEmailMessageApprovalResultCode>>> RejectIncomingEmailMessageAsync(RejectIncomingEmailMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<CommandResult<IncomingEmailMessageApprovalResultCode>>>(command,"communication","incomingEmailMessage", "rejectIncomingEmailMessage");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous rejection.
        /// </summary>
        public Response<CommandResult<IncomingEmailMessageApprovalResultCode>> RejectIncomingEmailMessage(RejectIncomingEmailMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CommandResult<IncomingEmailMessageApprovalResultCode>>>(command,"communication","incomingEmailMessage", "rejectIncomingEmailMessage");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This route name uses the plural "Messages", the only one here to do so, and the command
        /// type follows it. The response carries only Unit.
        /// </summary>
        public Task<Response<Unit>> SetIncomingEmailMessagesExternalReferenceIdentifierAsync(SetIncomingEmailMessagesExternalReferenceIdentifierCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command,"communication","incomingEmailMessage", "setIncomingEmailMessagesExternalReferenceIdentifier");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous form. With a Unit response, a caller learns the outcome only from the
        /// Response wrapper or from an exception.
        /// </summary>
        public Response<Unit> SetIncomingEmailMessagesExternalReferenceIdentifier(SetIncomingEmailMessagesExternalReferenceIdentifierCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,"communication","incomingEmailMessage", "setIncomingEmailMessagesExternalReferenceIdentifier");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Sets the system note, with the singular "Message" in the route unlike the external
        /// reference call just above. The answer again carries only Unit.
        /// </summary>
        public Task<Response<Unit>> SetIncomingEmailMessageSystemNoteAsync(SetIncomingEmailMessageSystemNoteCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command,"communication","incomingEmailMessage", "setIncomingEmailMessageSystemNote");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous system-note update.
        /// </summary>
        public Response<Unit> SetIncomingEmailMessageSystemNote(SetIncomingEmailMessageSystemNoteCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,"communication","incomingEmailMessage", "setIncomingEmailMessageSystemNote");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Splitting by PDF attachments returns SplitIncomingEmailMessageByPdfAttachmentsResult.
        /// The command is sent as given, so this class does not choose which attachments are used.
        /// </summary>
        public Task<Response<SplitIncomingEmailMessageByPdfAttachmentsResult>> SplitIncomingEmailMessageByPdfAttachmentsAsync(SplitIncomingEmailMessageByPdfAttachmentsCommand command)
        {
            var task = _httpSender.PostAsync<Response<SplitIncomingEmailMessageByPdfAttachmentsResult>>(command,"communication","incomingEmailMessage", "splitIncomingEmailMessageByPdfAttachments");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous split with the same warn-and-rethrow handling.
        /// </summary>
        public Response<SplitIncomingEmailMessageByPdfAttachmentsResult> SplitIncomingEmailMessageByPdfAttachments(SplitIncomingEmailMessageByPdfAttachmentsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SplitIncomingEmailMessageByPdfAttachmentsResult>>(command,"communication","incomingEmailMessage", "splitIncomingEmailMessageByPdfAttachments");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Starts extraction for the message the command names. The bulk route above posts a
        /// different command type and returns a different result.
        /// </summary>
        public Task<Response<StartIncomingEmailMessageDataExtractionResult>> StartIncomingEmailMessageDataExtractionAsync(StartIncomingEmailMessageDataExtractionCommand command)
        {
            var task = _httpSender.PostAsync<Response<StartIncomingEmailMessageDataExtractionResult>>(command,"communication","incomingEmailMessage", "startIncomingEmailMessageDataExtraction");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous start of extraction.
        /// </summary>
        public Response<StartIncomingEmailMessageDataExtractionResult> StartIncomingEmailMessageDataExtraction(StartIncomingEmailMessageDataExtractionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<StartIncomingEmailMessageDataExtractionResult>>(command,"communication","incomingEmailMessage", "startIncomingEmailMessageDataExtraction");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates user properties; the response holds only Unit.
        /// </summary>
        public Task<Response<Unit>> UpdateIncomingEmailMessageUserPropertiesAsync(UpdateIncomingEmailMessageUserPropertiesCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command,"communication","incomingEmailMessage", "updateIncomingEmailMessageUserProperties");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// Synchronous user-property update.
        /// </summary>
        public Response<Unit> UpdateIncomingEmailMessageUserProperties(UpdateIncomingEmailMessageUserPropertiesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,"communication","incomingEmailMessage", "updateIncomingEmailMessageUserProperties");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Like createManualIncomingMessage, this route leaves out "Email". It returns
        /// UpdateIncomingMessageResult.
        /// </summary>
        public Task<Response<UpdateIncomingMessageResult>> UpdateIncomingMessageAsync(UpdateIncomingMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<UpdateIncomingMessageResult>>(command,"communication","incomingEmailMessage", "updateIncomingMessage");
            task.ConfigureAwait(false);
            return task;
        }
        /// <summary>
        /// The last synchronous method follows the same pattern: Post and return the Response, or
        /// log the exception as a warning and rethrow it.
        /// </summary>
        public Response<UpdateIncomingMessageResult> UpdateIncomingMessage(UpdateIncomingMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateIncomingMessageResult>>(command,"communication","incomingEmailMessage", "updateIncomingMessage");
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
