using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Represents the incoming email inbox.
/// </summary>
[DebuggerDisplay($"IncomingEmailInbox Id={{{nameof(Id)}}}")]
public class IncomingEmailInbox
{
    /// <summary>
    /// The list starts empty, so an inbox with no exempt senders never holds null.
    /// </summary>
    public IncomingEmailInbox()
    {
        AutoProcessingSenderEmails = new List<IncomingEmailInboxAutoProcessingSenderEmail>();
    }

    /// <summary>
    /// Nullable, because an inbox does not always point to an accounting draft.
    /// </summary>
    public int? AccountingDraftId { get; set; }

    /// <summary>
    /// This list contains the email addresses which should not marked as needs attention after synchronization.
    /// Required to present, otherwise please ignore.
    /// Setter is public to have a possibility to deserialize this entity when it is not nested inside another object.
    /// </summary>
    public IList<IncomingEmailInboxAutoProcessingSenderEmail> AutoProcessingSenderEmails { get; set; }

    // Set by the server.
    public ModificationInfo CreatedInfo { get; set; }

    /// <summary>
    /// The IMAP host.
    /// </summary>
    public string Host { get; set; }

    public int Id { get; set; }

    public int OrganizationalUnitId { get; set; }

    /// <summary>
    /// The port to connect for imap service on the host.
    /// </summary>
    public int Port { get; set; }

    /// <summary>
    /// Holds the sync checkpoint used to pick up where the last synchronization of this mailbox
    /// stopped.
    /// </summary>
    public IncomingEmailInboxSynchronizationInfo SynchronizationInfo { get; set; }

    // Set by the server.
    public ModificationInfo UpdatedInfo { get; set; }

    /// <summary>
    /// The user name.
    /// </summary>
    public string UserName { get; set; }

    /// <summary>
    /// Indicates whether the Secure Sockets Layer (SSL) is used while communicating with the host.
    /// </summary>
    public bool UseSsl { get; set; }
}
