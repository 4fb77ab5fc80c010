/*
 * Asks for group ids per organizational unit. It needs a required list of unit ids and a required
 * IncludeGlobal, while nested groups and trustee are Optional.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetOrganizationalUnitToGroupIdsRequest : IRequest 
{
	public required bool IncludeGlobal { get; set; }

	public Optional<bool> IncludeNestedGroups { get; set; }	

	/// <summary>
	/// Mandatory under all circumstances.
	/// </summary>
	public required IReadOnlyList<int> OrganizationalUnitIds { get; set; }

	public Optional<int> TrusteeId { get; set; }
}
