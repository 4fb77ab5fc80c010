/*
 * IRequest type with two optional id lists, Ids and IdsToExclude; either may be omitted.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetLayoutsRequest : IRequest
{
    public Optional<IList<int>> Ids { get; set; }
    public Optional<IList<int>> IdsToExclude { get; set; }
}
