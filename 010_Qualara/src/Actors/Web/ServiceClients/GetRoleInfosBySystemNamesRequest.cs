/*
 * IRequest type carrying a required read-only list of role names.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetRoleInfosBySystemNamesRequest : IRequest
{
    public required IReadOnlyList<string> RoleNames { get; set; }
}
