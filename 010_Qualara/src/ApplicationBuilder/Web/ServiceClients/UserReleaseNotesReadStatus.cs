/*
 * Data record linking a user to a release notes entry by their ids; the debugger display shows its
 * Id.
 */
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("UserReleaseNotesReadStatus Id={" + nameof(UserReleaseNotesReadStatus.Id) + "}")]
public class UserReleaseNotesReadStatus
{
    public int Id { set; get; }
    public int ReleaseNotesId { set; get; }
    public int UserId { set; get; }
}
