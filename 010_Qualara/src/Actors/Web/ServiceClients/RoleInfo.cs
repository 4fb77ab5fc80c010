/*
 * A role summary like Role, except that DisplayName and SubjectDisplayName are stored strings
 * rather than read from localized resources. RelatedRoles nests further summaries and starts
 * empty.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class RoleInfo
{
	public RoleInfo()
	{
		RelatedRoles = new List<RoleInfo>();
	}

	public string DisplayName { get; set; }

	public int Id { get; set; }

	public bool IsActorEnablingSupported { get; set; }

	public bool IsDirectory { get; set; }

	public bool IsEnabled { get; set; }

	public bool IsSystem { get; set; }

	public IList<RoleInfo>? RelatedRoles { get; set; }

	public RoleSettings? Settings { get; set; }

	public string SubjectDisplayName { get; set; }

	public string SystemName { get; set; }
}
