/*
 * ILookupRequest type for actors. Pattern and MaxOptions are required. Enabled states, excluded
 * ids, a relation and required role system names are optional. It also takes two optional sort
 * settings: a direction for balance and a role system name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class LookupActorsRequest : ILookupRequest
{
    public Optional<IList<ActorEnabledState>> EnabledStates { get; set; }
    public Optional<List<int>> IdsToExclude { get; set; }
    public required int MaxOptions { get; set; }
    public required string Pattern { get; set; }
    public Optional<ActorLookupRelation> Relation { get; set; }
    public Optional<List<string>> RequiredRoleSystemNames { get; set; }
    public Optional<SortDirection> SortByBalance { get; set; }
    public Optional<string> SortByRoleSystemName { get; set; }
}
