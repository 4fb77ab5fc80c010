using Qualara.Communication.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// One PDF attachment of a mail, pairing its attachment id with the media item that holds the file.
/// </summary>
public sealed record MailPdf(int AttachmentId, int MediaItemId, string FileName);

/// <summary>
/// Every field may be null when extraction found nothing.
/// </summary>
public sealed record MailExtract(
    string? SupplierName, string? SupplierIdentifier, string? SupplierReference,
    DateTimeOffset? InvoiceDate, DateTimeOffset? DueDate, decimal? Total, string? Currency);

public sealed record InboxMail(
    int Id, string? Sender, string? SenderEmail, string? Subject, DateTimeOffset Date,
    IncomingEmailMessageState State, IncomingEmailMessageDataExtractionState Extraction,
    IReadOnlyList<MailPdf> Pdfs, MailExtract Extract,
    IncomingEmailMessageEntityReferenceKind? LinkedTo)
{
    public bool CanApprove    => State == IncomingEmailMessageState.WaitingForApproval;
    /// <summary>
    /// Extraction needs at least one PDF and is offered again after a finished or failed run, not
    /// only before the first.
    /// </summary>
    public bool CanExtract    => Pdfs.Count > 0 && Extraction is
                                   IncomingEmailMessageDataExtractionState.NotStarted
                                   or IncomingEmailMessageDataExtractionState.Interpreted
                                   or IncomingEmailMessageDataExtractionState.ExtractionFailed;
    public bool CanProcess    => State == IncomingEmailMessageState.Created;
    /// <summary>
    /// Discarding is allowed from every listed state, including NotProcessed (failed or not relevant), so a mail
    /// can leave the inbox without approval.
    /// </summary>
    public bool CanDiscard    => State is IncomingEmailMessageState.Created or IncomingEmailMessageState.WaitingForApproval
                                   or IncomingEmailMessageState.NotProcessed;
}

public sealed record MailVoucher(int DraftId, int AppendixNo, DraftLine Line);
