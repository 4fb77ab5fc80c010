/*
 * Page of unsettled actor infos exposed through IPageResult, with a nullable overall count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetActorUnsettledInfosPageResult : IPageResult<ActorUnsettledInfo>
{
    public IList<ActorUnsettledInfo> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    /// <summary>
    /// Entries starts as an empty list, so a page with no rows is empty rather than null.
    /// </summary>
    public GetActorUnsettledInfosPageResult()
    {
        Entries = new List<ActorUnsettledInfo>();
    }
}
