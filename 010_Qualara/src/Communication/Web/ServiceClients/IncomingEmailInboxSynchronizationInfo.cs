/*
 * Synchronization state of an inbox: time, last message uid, uid validity and error text, each of
 * which may be null.
 */
using System;

namespace Qualara.Communication.Web.ServiceClients;

public class IncomingEmailInboxSynchronizationInfo
{
    public string ErrorMessage { get; set; }

    public long? LastSynchronizedMessageUid { get; set; }

    public DateTimeOffset? SynchronizedAt { get; set; }

    public long? UidValidity { get; set; }
}
