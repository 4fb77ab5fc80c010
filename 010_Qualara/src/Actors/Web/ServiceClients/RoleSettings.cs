/*
 * Nullable day periods for a role: before archiving when there is no user or an inactive user, and
 * archive storage before deletion.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("RoleSettings Id={Id}")]
public class RoleSettings
{
	public int? ArchiveStoragePeriodBeforeDeletionInDays { get; set; }

	public int? NoUserPeriodBeforeArchiveInDays { get; set; }

	public int? UserInactivityPeriodBeforeArchiveInDays { get; set; }
}
