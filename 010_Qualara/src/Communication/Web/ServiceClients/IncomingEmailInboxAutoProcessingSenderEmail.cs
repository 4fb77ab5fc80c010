/*
 * Sender address attached to an inbox, linked both by InboxId and by the Inbox navigation
 * property, with server-set audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay($"IncomingEmailInboxAutoProcessingSenderEmail Id={{{nameof(Id)}}}")]
public class IncomingEmailInboxAutoProcessingSenderEmail
{
    public string Address { get; set; }

    // Set by the server.
    public ModificationInfo CreatedInfo { get; set; }

    public int Id { get; set; }

    /// <summary>
    /// Inbox is null by default, in which case only InboxId identifies the owning inbox.
    /// </summary>
    public IncomingEmailInbox Inbox { get; set; }

    public int InboxId { get; set; }

    // Set by the server.
    public ModificationInfo UpdatedInfo { get; set; }
}
