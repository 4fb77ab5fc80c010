using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Links a Level with an enabled flag under its own Id.
/// </summary>
[DebuggerDisplay($"{nameof(LevelRelation)} Id={{{nameof(Id)}}}")]
public class LevelRelation
{
    public int Id { get; set; }
    public bool IsEnabled { get; set; }
    public Level Level { get; set; }
}
