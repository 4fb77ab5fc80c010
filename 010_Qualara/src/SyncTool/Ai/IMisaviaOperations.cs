namespace Qualara.SyncTool.Ai;

/// <summary>
/// The data agent's reads on the Misavia host, registered in the session's container when the agent is connected
/// (see <see cref="Common.ModelController.TryResolve{T}"/>); the setup checks that need it report "not examinable" without it.
/// </summary>
public interface IMisaviaOperations
{
    /// <summary>The unit's aggregated main accounts, each with its account group and whether it carries a booked balance.</summary>
    IReadOnlyList<AccountGroupCoverage> GetAccountGroupMappingCoverage(int organizationalUnitId);
}

/// <summary>One aggregated main account: its account group, whether the group is a known one, and whether it has bookings.</summary>
public sealed record AccountGroupCoverage(string GroupName, bool IsMapped, bool HasBookings);
