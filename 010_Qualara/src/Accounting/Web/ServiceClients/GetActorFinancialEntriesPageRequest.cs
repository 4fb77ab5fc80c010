/*
 * Paged request for one actor's financial entries. Offset and Count choose the page window,
 * SortInfo orders it, and IncludeOverallEntryCount is a nullable flag.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetActorFinancialEntriesPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int ActorId { get; set; }

    public required int Count { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public required int Offset { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }

    public IList<SortInfo> SortInfo { get; set; }

    /// <summary>
    /// SortInfo starts as an empty list, so callers can add sort keys directly, and an unsorted
    /// request holds an empty list rather than null.
    /// </summary>
    public GetActorFinancialEntriesPageRequest()
    {
        SortInfo = new List<SortInfo>();
    }
}
