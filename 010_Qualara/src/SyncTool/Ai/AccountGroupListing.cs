using System.Collections.Generic;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// The account-group pulldown values, with a lookup-failure flag and an optional error.
/// </summary>
public sealed record AccountGroupListing(
    IReadOnlyList<AccountGroupInfo> Groups,
    bool LookupFailed,
    string Error = null);
