/*
 * IRequest type that pairs a required permission part with a required role name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetPermissionTypeSystemNameRequest : IRequest
{
    public required string PermissionPart { get; set; }
    public required string RoleName { get; set; }
}
