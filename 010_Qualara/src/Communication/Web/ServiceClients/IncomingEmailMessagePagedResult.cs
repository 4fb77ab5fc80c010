/*
 * Holds one page of incoming email messages plus an optional overall count.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Communication.Web.ServiceClients;

public class IncomingEmailMessagePagedResult : IPageResult<IncomingEmailMessage>
{
    public IncomingEmailMessagePagedResult()
    {
        // Entries starts as an empty list, so it is non-null after construction.
        this.Entries = new List<IncomingEmailMessage>();
    }

    /// <inheritdoc />
    public IList<IncomingEmailMessage> Entries { get; set; }

    /// <inheritdoc />
    public int? OverallEntryCount { get; set; }
}
