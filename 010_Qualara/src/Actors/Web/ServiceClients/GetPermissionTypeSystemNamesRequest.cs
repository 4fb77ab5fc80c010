/*
 * IRequest type carrying a required list of RolePermissionDescriptor items.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetPermissionTypeSystemNamesRequest : IRequest
{
    public required List<RolePermissionDescriptor> PermissionTypeItems { get; set; }
}
