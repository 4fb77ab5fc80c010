/*
 * Models a group as returned by the service, with its identity, names, kind, description, system
 * and deletion flags, and created and updated audit info.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using System;
using System.Diagnostics;

[DebuggerDisplay("Group: Id={Id} Name={Name}")]
public class Group
{
	public ModificationInfo CreatedInfo { get; set; }

	public DateTimeOffset? DeletedAt { get; set; }

	public string? Description { get; set; }

	public string DisplayName { get; set; }

	/// <summary>
	/// Compatible with the other trustees such as users.
	/// </summary>
	public int Id { get; set; }

	public bool IsDeleted { get; set; }

	public bool IsSystem { get; set; }

	public TrusteeKind Kind { get; set; }

	public string Name { get; set; }

	/// <summary>
	/// Settings starts as null. GetGroupRequest's Optional IncludeSettings flag relates to whether
	/// it is filled.
	/// </summary>
	public GroupSettings? Settings { get; set; } = null;
		
	public ModificationInfo UpdatedInfo { get; set; }
}
