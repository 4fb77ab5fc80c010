/*
 * Asks for memberships. IncludeGlobal must be set, while nested groups, organizational unit and
 * trustee are Optional filters.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

public class GetMembershipRequest : IRequest
{
	public required bool IncludeGlobal { get; set; }

	public Optional<bool> IncludeNestedGroups { get; set; }

	public Optional<int> OrganizationalUnitId { get; set; }

	public Optional<int> TrusteeId { get; set; }
}
