/*
 * Asks whether a trustee is a member of a group. IdentifyBy is required, while the group id or
 * name, the unit and the trustee are Optional.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

public class IsGroupMemberRequest : IRequest 
{
	public Optional<int> GroupId { get; set; }

	public Optional<string> GroupName { get; set; }

	public required IdentifyGroupBy IdentifyBy { get; set; }

	public Optional<int> OrganizationalUnitId { get; set; }
		
	public Optional<int> TrusteeId { get; set; }
}
