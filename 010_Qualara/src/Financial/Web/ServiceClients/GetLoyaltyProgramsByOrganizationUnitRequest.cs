/*
 * Request for loyalty programs whose only field, the organizational unit id, is wrapped in
 * Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetLoyaltyProgramsByOrganizationUnitRequest : IRequest
{
    public Optional<int> OrganizationalUnitId { get; set; }
}
