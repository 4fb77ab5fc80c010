/*
 * IRequest type whose only member is a required system name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetRoleBySystemNameRequest : IRequest
{
    public required string SystemName { get; set; }
}
