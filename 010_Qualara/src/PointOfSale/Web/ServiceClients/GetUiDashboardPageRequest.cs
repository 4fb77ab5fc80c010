/*
 * Paged request for UI dashboards. It filters by creation and update time ranges, by the ids of
 * creating and updating users, and by display name and system name patterns, and it has a list of
 * sort entries.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a pagable list of TDashboardTabSummarys.
public class GetUiDashboardPageRequest :
    IRequest,
    IPolymorphicModel,
    IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public ApiContract.Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
    public ApiContract.Optional<IList<int>> CreatedByUserIds { get; set; }

    public ApiContract.Optional<string> DisplayNamePattern { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }

    /// <summary>
    /// Initialised to an empty list, so it is never null unless a caller assigns null.
    /// </summary>
    public IList<UiDashboardSortInfo> SortInfo { get; set; } = [];
    public ApiContract.Optional<string> SystemNamePattern { get; set; }
    public ApiContract.Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
    public ApiContract.Optional<IList<int>> UpdatedByUserIds { get; set; }
}
