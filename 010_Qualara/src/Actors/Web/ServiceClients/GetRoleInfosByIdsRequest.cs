/*
 * IRequest type carrying a required list of ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetRoleInfosByIdsRequest : IRequest
{
    public required IList<int> Ids { get; set; }
}
