/*
 * Asks whether a loyalty program system name Pattern is unique; unlike its sibling requests it
 * also requires an organizational unit id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class IsLoyaltyProgramSystemNameUniqueRequest : IIsStringUniqueRequest, IHaveIdsToExcludeRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }
    public required int OrganizationalUnitId { get; set; }
    public required string Pattern { get; set; }
}
