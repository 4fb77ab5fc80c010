using System;
using System.Collections.Generic;
using System.Diagnostics;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay($"IncomingEmailMessage Id={{{nameof(Id)}}}")]
public class IncomingEmailMessage
{
    /// <summary>
    /// The collections start empty so that parts which were not loaded read as empty lists rather
    /// than null.
    /// </summary>
    public IncomingEmailMessage()
    {
        Attachments = new List<IncomingEmailMessageAttachment>();

        Categories = new List<IncomingEmailCategory>();

        LogEntries = new List<IncomingEmailMessageLogEntry>();

        PdfAttachments = new List<IncomingEmailMessageAttachment>();
    }

    /// <summary>
    /// Approve, complete, discard and reject each record who did it and when, and stay null until
    /// that action happens.
    /// </summary>
    public NullableTraceInfo ApproveInfo { get; set; }

    /// <summary>
    /// The list of loaded entity dependent attachments.
    /// </summary>
    public List<IncomingEmailMessageAttachment> Attachments { get; set; }

    /// <summary>
    /// The loaded body of the email.
    /// </summary>
    public IncomingEmailMessageBody Body { get; set; }

    /// <summary>
    /// Gets the entity dependent categories.
    /// </summary>
    public IList<IncomingEmailCategory> Categories { get; set; }

    public NullableTraceInfo CompleteInfo { get; set; }

    // Set by the server.
    public ModificationInfo CreatedInfo { get; set; }

    /// <summary>
    /// Progress of the data extraction for this message, as also carried by the extraction finished
    /// push payload.
    /// </summary>
    public IncomingEmailMessageDataExtractionState DataExtractionState { get; set; }

    /// <summary>
    /// The email's own date, which is separate from CreatedInfo.
    /// </summary>
    public DateTimeOffset Date { get; set; }

    public NullableTraceInfo DiscardInfo { get; set; }

    /// <summary>
    /// The entity this message is linked to, if any; check IsEmpty first.
    /// </summary>
    public IncomingEmailExternalEntityReference ExternalEntityReference { get; set; }

    /// <summary>
    /// Gets or sets the extracted data from the message.
    /// Setter is public to have a possibility to deserialize this entity when it is not nested inside another object.
    /// </summary>
    public IncomingEmailMessageExtractedData ExtractedData { get; set; }

    /// <summary>
    /// Gets the first PDF attachment, if any.
    /// </summary>
    public IncomingEmailMessageAttachment FirstPdfAttachment { get; set; }

    public int Id { get; set; }

    /// <summary>
    /// The name of the IMAP host from which the email is from.
    /// </summary>
    public string ImapHost { get; set; }

    /// <summary>
    /// The name of the user on behalf of which the email is from.
    /// </summary>
    public string ImapUserName { get; set; }

    /// <summary>
    /// Nullable because not always loaded.
    /// </summary>
    public IList<IncomingEmailMessageLogEntry> LogEntries { get; set; }

    /// <summary>
    /// HTML note representing a note which could be entered by the user and which could be appended to the document when message is approved or completed.
    /// </summary>
    public string Note { get; set; }

    /// <summary>
    /// The organizational unit this message belongs to, which is what the page filter on unit Ids
    /// matches.
    /// </summary>
    public int OrganizationalUnitId { get; set; }

    /// <summary>
    /// Gets all PDF attachments if any.
    /// </summary>
    public IList<IncomingEmailMessageAttachment> PdfAttachments { get; set; }

    public NullableTraceInfo RejectInfo { get; set; }

    public IncomingEmailMessageAddress Sender { get; set; }

    /// <summary>
    /// Where the message came from, which is what the page filter on source kinds matches.
    /// </summary>
    public IncomingEmailMessageSourceKind SourceKind { get; set; }

    /// <summary>
    /// The workflow state of the message, which is what the page filter on States matches.
    /// </summary>
    public IncomingEmailMessageState State { get; set; }

    public string Subject { get; set; }

    /// <summary>
    /// A note from the system, kept apart from the user's Note.
    /// </summary>
    public string SystemNote { get; set; }

    // Set by the server.
    public ModificationInfo UpdatedInfo { get; set; }
}
