/*
 * IRequest type whose only member is a required role id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetRoleEditModelRequest : IRequest
{
    public required int RoleId { get; set; }
}
