/*
 * Holds one page of text snippets in Entries, which starts as an empty list. OverallEntryCount is
 * nullable, so a page can carry no total.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Communication.Web.ServiceClients;

public class GetTextSnippetPageResult : IPageResult<TextSnippet>
{
    public GetTextSnippetPageResult()
    {
        this.Entries = new List<TextSnippet>();
    }

    /// <inheritdoc />
    public IList<TextSnippet> Entries { get; set; }

    /// <inheritdoc />
    public int? OverallEntryCount { get; set; }
}
