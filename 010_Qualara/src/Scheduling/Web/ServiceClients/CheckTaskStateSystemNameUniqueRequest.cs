/*
 * Checks a required Pattern for uniqueness among task state system names. Ids listed in the
 * Optional IdsToExclude may be left out of the check.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class CheckTaskStateSystemNameUniqueRequest
    : IIsStringUniqueRequest, IHaveIdsToExcludeRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }

    public required string Pattern { get; set; }
}
