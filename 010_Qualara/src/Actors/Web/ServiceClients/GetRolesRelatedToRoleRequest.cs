/*
 * IRequest type keyed by one required role system name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetRolesRelatedToRoleRequest : IRequest
{
    public required string RoleSystemName { get; set; }
}
