/*
 * Attachment of an incoming email message. It points to its stored content by MediaItemId,
 * describes the file by FileName, MimeType and ContentId, and carries server-set audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay($"IncomingEmailMessageAttachment Id={{{nameof(Id)}}}")]
public class IncomingEmailMessageAttachment
{
    public string ContentId { get; set; }

    // Set by the server.
    public ModificationInfo CreatedInfo { get; set; }

    public string FileName { get; set; }

    public int Id { get; set; }

    /// <summary>
    /// Navigation back to the owning message, whose key is held in IncomingEmailMessageId.
    /// </summary>
    public IncomingEmailMessage IncomingEmailMessage { get; set; }

    public int IncomingEmailMessageId { get; set; }

    public int MediaItemId { get; set; }

    public string MimeType { get; set; }

    // Set by the server.
    public ModificationInfo UpdatedInfo { get; set; }
}
