using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Offset and Count pick a window of the filtered, sorted items; for example Offset 40 and Count 20
/// ask for items 41 to 60.
/// </summary>
public class GetPowerBiReportPageRequest : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    /// The number of items requested to be returned.
    /// </summary>
    public required int Count { get; set; }

    /// <summary>
    /// If passed, the given DisplayName pattern to filter the requested items.
    /// </summary>
    public Optional<string> DisplayNamePattern { get; set; }

    /// <summary>
    /// If True, the result must include the overall result count of the paging navigation.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }

    /// <summary>
    /// The zero based offset into the items determined by the filter and sort options; this offset is used to get the page requested.
    /// </summary>
    public required int Offset { get; set; }

    /// <summary>
    /// The list of sorting instructions in prioritized order.
    /// </summary>
    public IList<PowerBiReportSortInfo> SortInfo { get; set; }

    /// <summary>
    /// If given, the given SystemName pattern to filter the requested items.
    /// </summary>
    public Optional<string> SystemNamePattern { get; set; }

    /// <summary>
    /// SortInfo starts empty so a request that has no sorting still sends a list rather than null.
    /// </summary>
    public GetPowerBiReportPageRequest()
    {
        SortInfo = [];
    }
}
