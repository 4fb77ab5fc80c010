/*
 * Defines a named limit: a percent-or-fixed amount for a user or group, tied to a level and level
 * relations, with an order.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Shows as "Limit Id=5 SystemName=..." in the debugger.
/// </summary>
[DebuggerDisplay($"{nameof(Limit)} Id={{{nameof(Id)}}} SystemName={{{nameof(SystemName)}}}")]
public class Limit
{
    public PercentOrFixed Amount { get; set; }
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public Level Level { get; set; }
    public IList<LevelRelation> LevelRelations { get; set; }
    public int Order { get; set; }
    public string SystemName { get; set; }
    public UserOrGroup UserOrGroup { get; set; }

    /// <summary>
    /// LevelRelations starts empty; Level and UserOrGroup stay null until set.
    /// </summary>
    public Limit()
    {
        LevelRelations = [];
    }
}
