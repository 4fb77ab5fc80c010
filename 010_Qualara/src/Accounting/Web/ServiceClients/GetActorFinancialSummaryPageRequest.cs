/*
 * Paged request for an actor's financial summary. A required Filter and a required Offset and
 * Count window select the rows, and ActorFinancialSummarySortInfo entries give the order.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetActorFinancialSummaryPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int ActorId { get; set; }

    public required int Count { get; set; }

    public required ActorFinancialSummaryPageFilter Filter { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public required int Offset { get; set; }

    public IList<ActorFinancialSummarySortInfo> SortInfo { get; set; }

    /// <summary>
    /// SortInfo starts as an empty list, so it is not null unless a caller replaces it.
    /// </summary>
    public GetActorFinancialSummaryPageRequest()
    {
        SortInfo = new List<ActorFinancialSummarySortInfo>();
    }
}
