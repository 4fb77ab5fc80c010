using System;

namespace Qualara.Communication.Web.ServiceClients;

// Enums the module's DTOs and clients name and the first commit lacks. Members: those the code uses,
// else the plain outcomes the names tell; numbers from 1 (0 = unset), flags as powers of two.

public enum SmsStatusConfirmationKind
{
    Requested = 1,
    SmsProviderSettingsMissing = 2,
}

public enum RequestAbortBulkSendEmailOperationResultCode
{
    Success = 1,
    OperationNotFound = 2,
    OperationAlreadyFinished = 3,
}

public enum IncomingEmailMessageApprovalResultCode
{
    Success = 1,
    NotWaitingForApproval = 2,
    ApprovalDisabledByConfiguration = 3,
}

public enum MarkIncomingEmailMessageAutomaticProcessingFailedResultCode
{
    Success = 1,
    NotPendingAutomaticProcessing = 2,
}

// Named twice too: the inbox offers a reading (CanExtract) after CreationFinished, Finished or Failed, and tags
// NotStarted, Interpreted and ExtractionFailed: the same three states.
public enum IncomingEmailMessageDataExtractionState
{
    NotStarted = 1,
    CreationFinished = NotStarted,
    ExtractionInProgress = 2,
    ExtractionFailed = 3,
    Failed = ExtractionFailed,
    Interpreted = 4,
    Finished = Interpreted,
    NotApplicable = 8,
}

// The first commit names some states twice: the inbox's "Åbne" folder asks for NotStarted, WaitingForApproval and
// NotProcessed, its actions need Created, ExtractionFinished and (discarding "from every listed state") also
// DocumentsCreationFinished, Failed and NotRelevant; so each second name is an alias of the state it names.
public enum IncomingEmailMessageState
{
    Created = 1,
    NotStarted = Created,
    WaitingForApproval = 4,
    ExtractionFinished = WaitingForApproval,
    DocumentsCreationFinished = WaitingForApproval,
    PendingAutomaticProcessing = 5,
    NotProcessed = 7,
    Failed = NotProcessed,
    NotRelevant = NotProcessed,
    Completed = 8,
    Rejected = 9,
    Discarded = 10,
}

public enum IncomingEmailMessageSourceKind
{
    Email = 1,
    Upload = 2,
}

public enum IncomingEmailMessageEntityReferenceKind
{
    PurchaseInvoice = 1,
    Appendix = 2, // the inbox tags a mail linked to another kind than a purchase invoice "Knyttet til bilag"
}

public enum IncomingEmailMessageSortProperty
{
    Date = 1,
    Subject = 2,
    State = 3,
}

public enum IncomingEmailInboxSortProperty
{
    Name = 1,
}

public enum IncomingEmailCategorySortProperty
{
    Name = 1,
}

public enum SmsMessageSortProperty
{
    CreatedAt = 1,
}

public enum SmsStatusKind
{
    Sent = 1,
    FailedToSend = 2,
    NoStatus = 3,
    Retrieved = 4,
    Refused = 5,
    MissingConsent = 6,
    UnknownNumber = 7,
    SmsProviderSettingsMissing = 8,
    NumberViolationError = 9,
    ResentMessage = 10,
}

public enum SmsEntityRelationKind
{
    SalesOrder = 1,
    Invoice = 2,
}

public enum SendSmsResultKind
{
    Sent = 1,
    Failed = 2,
}

public enum SendSmsOperationResultKind
{
    Success = 1,
    Failed = 2,
}

public enum SendEmailKind
{
    Sent = 1,
    Failed = 2,
}

public enum QueueEmailResultKind
{
    Queued = 1,
    Failed = 2,
}

public enum QueueEmailWithReportResultKind
{
    Queued = 1,
    ReportFailed = 2,
}

public enum RequeueEmailQueueItemsResultKind
{
    Success = 1,
    Failed = 2,
}

public enum RequeueSkipReason
{
    NotFound = 1,
    AlreadySent = 2,
}

public enum LinkIncomingEmailToEntityResultCode
{
    Success = 1,
    MailNotLinkable = 2,
    MailAlreadyCompleted = 3,
}

public enum MarkIncomingEmailMessageForManualProcessingResultCode
{
    Success = 1,
    MailAlreadyCompleted = 2,
}

public enum MarkIncomingEmailMessageForAutomaticProcessingResultCode
{
    Success = 1,
    MailAlreadyCompleted = 2,
}

public enum SendMessageToActorsKind
{
    Email = 1,
    SMS = 2,
}

public enum SendMessageToActorsResultKind
{
    Success = 1,
    InvalidFilter = 2,
    Disabled = 3,
}

public enum SendMessageToActorResultKind
{
    MissingContactInfo = 1,
    Failed = 2,
}

[Flags]
public enum IncomingEmailMessageProperties
{
    None = 0,
    Body = 1,
}

[Flags]
public enum IncomingEmailMessagePageEntryProperties
{
    None = 0,
    ExtractedData = 1,
    Attachments = 2,
}
