/*
 * Asks whether a discount system name Pattern is unique, with IdsToExclude listing ids to leave
 * out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class IsDiscountSystemNameUniqueRequest : IIsStringUniqueRequest, IHaveIdsToExcludeRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }
    public required string Pattern { get; set; }
}
