/*
 * Text log line attached to a message through MessageId and the Message navigation property, with
 * audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay($"IncomingEmailMessageLogEntry Id={{{nameof(Id)}}}")]
public class IncomingEmailMessageLogEntry
{
    public ModificationInfo CreatedInfo { get; set; }

    public int Id { get; set; }

    public IncomingEmailMessage Message { get; set; }

    public int MessageId { get; set; }

    public string Text { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}
