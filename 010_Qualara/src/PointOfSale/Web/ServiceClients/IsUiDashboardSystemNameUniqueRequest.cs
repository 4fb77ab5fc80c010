/*
 * Request asking whether a UI dashboard system name pattern is unique, with optional ids to
 * exclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class IsUiDashboardSystemNameUniqueRequest : IIsStringUniqueRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }

    public required string Pattern { get; set; }
}
