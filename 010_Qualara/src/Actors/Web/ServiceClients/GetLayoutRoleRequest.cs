/*
 * IRequest type whose only member is a required Id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetLayoutRoleRequest : IRequest
{
    public required int Id { get; set; }
}
