/*
 * Request for the incoming email inbox of the required organizational unit.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetIncomingEmailInboxByOrganizationalUnitRequest : IRequest
{
    public required int OrganizationalUnitId { get; set; }
}
