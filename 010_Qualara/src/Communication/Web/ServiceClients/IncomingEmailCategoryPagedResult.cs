/*
 * Holds one page of incoming email categories plus an optional overall count.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Communication.Web.ServiceClients;

public class IncomingEmailCategoryPagedResult : IPageResult<IncomingEmailCategory>
{
    public IncomingEmailCategoryPagedResult()
    {
        // Entries starts as an empty list, so it is non-null after construction.
        this.Entries = new List<IncomingEmailCategory>();
    }

    /// <inheritdoc />
    public IList<IncomingEmailCategory> Entries { get; set; }

    /// <inheritdoc />
    public int? OverallEntryCount { get; set; }
}
