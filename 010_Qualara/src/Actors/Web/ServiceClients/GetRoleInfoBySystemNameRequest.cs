/*
 * IRequest type for a role info lookup, keyed by a required system name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetRoleInfoBySystemNameRequest : IRequest
{
    public required string SystemName { get; set; }
}
