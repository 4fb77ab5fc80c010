/*
 * The per-resource texts for a role. Role reads Description, DisplayName and SubjectDisplayName
 * from this type, and each of them may be null.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("RoleResource Id={Id}")]
public class RoleResource : ResourceBase<RoleResource>
{
	public string? Description { get; set; }

	public string? DisplayName { get; set; }

	public string? SubjectDisplayName { get; set; }
}
