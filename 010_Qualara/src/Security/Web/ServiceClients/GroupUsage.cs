/*
 * Reports how a group is used: whether at all, the kinds of use, global members, and the units
 * that hold members.
 */
namespace Qualara.Security.Web.ServiceClients;

using System.Collections.Generic;

public class GroupUsage
{

	/// <summary>
	/// Starts both lists empty, so readers see no null unless a setter assigns one.
	/// </summary>
	public GroupUsage() 
	{
		OrganizationalUnitIdsWithMembers = new List<int>();
		UsageKinds = new List<GroupUsageKind>();
	}
	
	public int GroupId { get; set; }

	public bool HasGlobalMembers { get; set; }

	public bool IsUsed { get; set; } 

	public IList<int> OrganizationalUnitIdsWithMembers { get; set; }

	public IList<GroupUsageKind> UsageKinds { get; set; }
}
