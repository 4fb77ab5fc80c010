/*
 * IRequest type carrying a required list of role system names.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class IsCreateActorAllowedRequest : IRequest
{
    public required List<string> RoleSystemNames { get; set; }
}
