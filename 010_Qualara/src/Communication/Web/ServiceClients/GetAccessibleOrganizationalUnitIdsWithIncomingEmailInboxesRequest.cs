/*
 * Parameterless request for accessible organizational unit ids that have incoming email inboxes.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetAccessibleOrganizationalUnitIdsWithIncomingEmailInboxesRequest : IRequest
{
}
