/*
 * ILookupRequest type with a required pattern, a required MaxOptions count and optional ids to
 * exclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class LookupLayoutGroupsRequest : ILookupRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }
    public required int MaxOptions { get; set; }
    public required string Pattern { get; set; }
}
