/*
 * A localizable role with fields, related roles and settings. Its text properties read the
 * resource returned by GetLocalizedOrDefault.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("Id {Id} - SN '{SystemName}'")]
public class Role : LocalizableBase<RoleResource>
{
	public Role()
	{
		// Both lists start empty, so a new role has no null list until a setter assigns one.
		Fields = new List<RoleField>();
		RelatedRoles = new List<Role>();
	}

	/// <summary>
	/// If no resource comes back, ?. yields null and ! only hides the warning, so these getters can
	/// return null.
	/// </summary>
	public string Description => GetLocalizedOrDefault()?.Description!;

	public string DisplayName => GetLocalizedOrDefault()?.DisplayName!;

	public IList<RoleField> Fields { get; set; }

	public int Id { get; set; }

	public string IdentifierSearch { get; set; }

	public bool IsActorEnablingSupported { get; set; }

	public bool IsDirectory { get; set; }

	public bool IsEnabled { get; set; }

	public bool IsSystem { get; set; }

	public IList<Role>? RelatedRoles { get; set; }

	public RoleSettings? Settings { get; set; }

	public string SubjectDisplayName => GetLocalizedOrDefault()?.SubjectDisplayName!;

	public string SystemName { get; set; }
}
