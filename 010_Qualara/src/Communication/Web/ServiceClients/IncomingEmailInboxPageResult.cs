/*
 * Holds one page of incoming email inboxes plus an optional overall count.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Communication.Web.ServiceClients;

public class IncomingEmailInboxPageResult : IPageResult<IncomingEmailInbox>
{
    public IncomingEmailInboxPageResult()
    {
        // Entries starts as an empty list, so it is non-null after construction.
        this.Entries = new List<IncomingEmailInbox>();
    }

    /// <inheritdoc />
    public IList<IncomingEmailInbox> Entries { get; set; }

    /// <inheritdoc />
    public int? OverallEntryCount { get; set; }
}
