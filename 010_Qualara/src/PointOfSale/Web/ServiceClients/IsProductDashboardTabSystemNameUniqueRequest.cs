/*
 * Request asking whether a product dashboard tab system name pattern is unique, with a required
 * organizational unit id and optional ids to exclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class IsProductDashboardTabSystemNameUniqueRequest : IIsStringUniqueRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }

    public required int OrganizationalUnitId { get; set; }

    public required string Pattern { get; set; }
}
