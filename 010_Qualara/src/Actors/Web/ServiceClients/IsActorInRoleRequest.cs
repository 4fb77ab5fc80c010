/*
 * IRequest type that pairs a required Id with a required role system name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class IsActorInRoleRequest : IRequest
{
    public required int Id { get; set; }
    public required string RoleSystemName { get; set; }
}
