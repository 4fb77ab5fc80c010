/*
 * Declares the incoming email message service calls twice: once as blocking methods and once as
 * Task-returning methods. Every operation takes a single command or request object and wraps its
 * outcome in a Response. The caller has to unwrap that Response before it can use the value. The
 * asynchronous interface extends the blocking one, so any asynchronous client must implement both
 * forms. Each Async method pairs with the blocking method that has the same name stem and the same
 * argument type.
 */
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// The operations of IncomingEmailMessageApiServiceClient (route "incomingEmailMessage"), which implements this contract.
/// </summary>
public interface IIncomingEmailMessageApiServiceClient
{
    /// <summary>
    /// Returns Response&lt;Unit&gt;, which carries no result value beyond the Response itself.
    /// SetIncomingEmailMessagesExternalReferenceIdentifier, SetIncomingEmailMessageSystemNote and
    /// UpdateIncomingEmailMessageUserProperties follow the same pattern.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> AddIncomingEmailMessageLogEntry(AddIncomingEmailMessageLogEntryCommand command);

    /// <summary>
    /// Approve and Reject share one result shape, a CommandResult over
    /// IncomingEmailMessageApprovalResultCode. A caller can therefore branch on Success,
    /// NotWaitingForApproval or ApprovalDisabledByConfiguration the same way for either decision.
    /// </summary>
    [MustUseReturnValue]
    Response<CommandResult<IncomingEmailMessageApprovalResultCode>> ApproveIncomingEmailMessage(ApproveIncomingEmailMessageCommand command);

    /// <summary>
    /// The bulk start and the single-message StartIncomingEmailMessageDataExtraction each return
    /// their own result type. Result handling written for one cannot be reused for the other
    /// unchanged.
    /// </summary>
    [MustUseReturnValue]
    Response<BulkStartIncomingEmailMessageDataExtractionResult> BulkStartIncomingEmailMessageDataExtraction(BulkStartIncomingEmailMessageDataExtractionCommand command);

    [MustUseReturnValue]
    Response<CompleteIncomingEmailMessageResult> CompleteIncomingEmailMessage(CompleteIncomingEmailMessageCommand command);

    [MustUseReturnValue]
    Response<CopyIncomingEmailMessageResult> CopyIncomingEmailMessage(CopyIncomingEmailMessageCommand command);

    [MustUseReturnValue]
    Response<CreateResult> CreateManualIncomingMessage(CreateManualIncomingMessageCommand command);

    [MustUseReturnValue]
    Response<DiscardIncomingEmailMessageResult> DiscardIncomingEmailMessage(DiscardIncomingEmailMessageCommand command);

    /// <summary>
    /// Reads are wrapped twice, in the outer Response and in an inner GetResult&lt;T&gt;, here over
    /// the extraction requisition. GetIncomingEmailMessage and GetIncomingEmailMessageExtractedData
    /// use the same pair of wrappers. The page call returns its own paged result type instead.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<ExtractIncomingEmailMessageDataRequisition>> GetExtractIncomingEmailMessageDataRequisition(GetExtractIncomingEmailMessageDataRequisitionRequest request);

    [MustUseReturnValue]
    Response<GetResult<IncomingEmailMessage>> GetIncomingEmailMessage(GetIncomingEmailMessageRequest request);

    [MustUseReturnValue]
    Response<GetResult<IncomingEmailMessageExtractedData>> GetIncomingEmailMessageExtractedData(GetIncomingEmailMessageExtractedDataRequest request);

    [MustUseReturnValue]
    Response<IncomingEmailMessagePagedResult> GetIncomingEmailMessagePage(GetIncomingEmailMessagePageRequest request);

    /// <summary>
    /// This call returns a CommandResult whose code is Success or NotPendingAutomaticProcessing.
    /// The two marking calls below return dedicated result types instead. The failure code's name
    /// matches the PendingAutomaticProcessing member of IncomingEmailMessageState.
    /// </summary>
    [MustUseReturnValue]
    Response<CommandResult<MarkIncomingEmailMessageAutomaticProcessingFailedResultCode>> MarkIncomingEmailMessageAutomaticProcessingFailed(MarkIncomingEmailMessageAutomaticProcessingFailedCommand command);

    /// <summary>
    /// The automatic and manual marking calls take separate commands and return separate result
    /// types. Their result code enums still define the same members: Success = 1 and
    /// MailAlreadyCompleted = 2.
    /// </summary>
    [MustUseReturnValue]
    Response<MarkIncomingEmailMessageForAutomaticProcessingResult> MarkIncomingEmailMessageForAutomaticProcessing(MarkIncomingEmailMessageForAutomaticProcessingCommand command);

    [MustUseReturnValue]
    Response<MarkIncomingEmailMessageForManualProcessingResult> MarkIncomingEmailMessageForManualProcessing(MarkIncomingEmailMessageForManualProcessingCommand command);

    [MustUseReturnValue]
    Response<CommandResult<IncomingEmailMessageApprovalResultCode>> RejectIncomingEmailMessage(RejectIncomingEmailMessageCommand command);

    [MustUseReturnValue]
    Response<Unit> SetIncomingEmailMessagesExternalReferenceIdentifier(SetIncomingEmailMessagesExternalReferenceIdentifierCommand command);

    [MustUseReturnValue]
    Response<Unit> SetIncomingEmailMessageSystemNote(SetIncomingEmailMessageSystemNoteCommand command);

    [MustUseReturnValue]
    Response<SplitIncomingEmailMessageByPdfAttachmentsResult> SplitIncomingEmailMessageByPdfAttachments(SplitIncomingEmailMessageByPdfAttachmentsCommand command);

    [MustUseReturnValue]
    Response<StartIncomingEmailMessageDataExtractionResult> StartIncomingEmailMessageDataExtraction(StartIncomingEmailMessageDataExtractionCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateIncomingEmailMessageUserProperties(UpdateIncomingEmailMessageUserPropertiesCommand command);

    /// <summary>
    /// Unlike UpdateIncomingEmailMessageUserProperties, which returns Unit, this update returns its
    /// own UpdateIncomingMessageResult. A caller has to read that result, not just check the
    /// Response.
    /// </summary>
    [MustUseReturnValue]
    Response<UpdateIncomingMessageResult> UpdateIncomingMessage(UpdateIncomingMessageCommand command);
}

/// <summary>
/// Every member repeats a blocking method with Async appended and the same argument, and returns
/// Task&lt;Response&lt;T&gt;&gt; for that method's T. Because this interface inherits the blocking
/// one, both sets must stay in step when an operation is added or changed.
/// </summary>
public interface IIncomingEmailMessageApiServiceAsyncClient : IIncomingEmailMessageApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> AddIncomingEmailMessageLogEntryAsync(AddIncomingEmailMessageLogEntryCommand command);

    [MustUseReturnValue]
    Task<Response<CommandResult<IncomingEmailMessageApprovalResultCode>>> ApproveIncomingEmailMessageAsync(ApproveIncomingEmailMessageCommand command);

    [MustUseReturnValue]
    Task<Response<BulkStartIncomingEmailMessageDataExtractionResult>> BulkStartIncomingEmailMessageDataExtractionAsync(BulkStartIncomingEmailMessageDataExtractionCommand command);

    [MustUseReturnValue]
    Task<Response<CompleteIncomingEmailMessageResult>> CompleteIncomingEmailMessageAsync(CompleteIncomingEmailMessageCommand command);

    [MustUseReturnValue]
    Task<Response<CopyIncomingEmailMessageResult>> CopyIncomingEmailMessageAsync(CopyIncomingEmailMessageCommand command);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateManualIncomingMessageAsync(CreateManualIncomingMessageCommand command);

    [MustUseReturnValue]
    Task<Response<DiscardIncomingEmailMessageResult>> DiscardIncomingEmailMessageAsync(DiscardIncomingEmailMessageCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<ExtractIncomingEmailMessageDataRequisition>>> GetExtractIncomingEmailMessageDataRequisitionAsync(GetExtractIncomingEmailMessageDataRequisitionRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<IncomingEmailMessage>>> GetIncomingEmailMessageAsync(GetIncomingEmailMessageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<IncomingEmailMessageExtractedData>>> GetIncomingEmailMessageExtractedDataAsync(GetIncomingEmailMessageExtractedDataRequest request);

    [MustUseReturnValue]
    Task<Response<IncomingEmailMessagePagedResult>> GetIncomingEmailMessagePageAsync(GetIncomingEmailMessagePageRequest request);

    [MustUseReturnValue]
    Task<Response<CommandResult<MarkIncomingEmailMessageAutomaticProcessingFailedResultCode>>> MarkIncomingEmailMessageAutomaticProcessingFailedAsync(MarkIncomingEmailMessageAutomaticProcessingFailedCommand command);

    [MustUseReturnValue]
    Task<Response<MarkIncomingEmailMessageForAutomaticProcessingResult>> MarkIncomingEmailMessageForAutomaticProcessingAsync(MarkIncomingEmailMessageForAutomaticProcessingCommand command);

    [MustUseReturnValue]
    Task<Response<MarkIncomingEmailMessageForManualProcessingResult>> MarkIncomingEmailMessageForManualProcessingAsync(MarkIncomingEmailMessageForManualProcessingCommand command);

    [MustUseReturnValue]
    Task<Response<CommandResult<IncomingEmailMessageApprovalResultCode>>> RejectIncomingEmailMessageAsync(RejectIncomingEmailMessageCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> SetIncomingEmailMessagesExternalReferenceIdentifierAsync(SetIncomingEmailMessagesExternalReferenceIdentifierCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> SetIncomingEmailMessageSystemNoteAsync(SetIncomingEmailMessageSystemNoteCommand command);

    [MustUseReturnValue]
    Task<Response<SplitIncomingEmailMessageByPdfAttachmentsResult>> SplitIncomingEmailMessageByPdfAttachmentsAsync(SplitIncomingEmailMessageByPdfAttachmentsCommand command);

    [MustUseReturnValue]
    Task<Response<StartIncomingEmailMessageDataExtractionResult>> StartIncomingEmailMessageDataExtractionAsync(StartIncomingEmailMessageDataExtractionCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateIncomingEmailMessageUserPropertiesAsync(UpdateIncomingEmailMessageUserPropertiesCommand command);

    [MustUseReturnValue]
    Task<Response<UpdateIncomingMessageResult>> UpdateIncomingMessageAsync(UpdateIncomingMessageCommand command);
}
