/*
 * Asks for a page of text snippets. Offset and Count set the slice, SortInfo sets the order, and
 * the required PropertiesToLoad sets what each entry includes. The search pattern, organizational
 * unit and internal-flag options filter only when they hold a value.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetTextSnippetPageRequest : IRequest, IGetEntryPageRequestBase
{
    public GetTextSnippetPageRequest()
    {
        // SortInfo starts as an empty list, so it is non-null from construction.
        this.SortInfo = new List<TextSnippetSortInfo>();
    }

    public required int Count { get; set; }

    /// <inheritdoc cref="IGetEntryPageRequestBase.IncludeOverallEntryCount" />
    public bool? IncludeOverallEntryCount { get; set; }

    public Optional<BoolFilterOptions> IsInternalOptions { get; set; }

    /// <summary>
    /// The first entry offset.
    /// </summary>
    public required int Offset { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }

    public required TextSnippetProperties PropertiesToLoad { get; set; }

    public Optional<string> SearchPattern { get; set; }

    public IList<TextSnippetSortInfo> SortInfo { get; set; }
}
