/*
 * A level inside an organizational unit, with display name, sort order and a Parent level that may
 * be null.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay($"{nameof(Level)} Id={{{nameof(Id)}}}")]
public class Level
{
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public int OrganizationalUnitId { get; set; }
    public Level Parent { get; set; }
    public int SortOrder { get; set; }
}
