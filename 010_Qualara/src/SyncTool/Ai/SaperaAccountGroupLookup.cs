/*
 * Lists every account group from Sapera as AccountGroupInfo records, system groups first and then
 * by system name, ignoring case. The call runs inside a token scope built from the active session.
 * Any failure is logged and comes back as the error message in the tuple instead of being thrown,
 * so the caller gets either a list or a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Read-only lookup of the account groups, straight from Sapera: system groups first, then ordered by system name.
/// </summary>
public static class SaperaAccountGroupLookup
{
    public static (IReadOnlyList<AccountGroupInfo>? groups, string? error) List(ModelController mc)
    {
        try
        {
            using var scope = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(mc.ActiveSessionInfo.Token);
            Qualara.Accounting.Web.ServiceClients.IAccountGroupApiServiceClient groupClient =
                mc.Resolve<Qualara.Accounting.Web.ServiceClients.IAccountGroupApiServiceClient>();
            // Passes null as the second argument, where the chart-of-accounts lookup passes the
            // session's organizational unit id to the same pager.
            var paged = AccountGroupPaging.FetchAll(groupClient, null);
            IReadOnlyList<AccountGroupInfo> groups = paged
                .OrderByDescending(group => group.IsSystem)
                .ThenBy(group => group.SystemName, StringComparer.OrdinalIgnoreCase)
                .Select(group => new AccountGroupInfo(group.SystemName, group.DisplayName, group.IsSystem))
                .ToList();
            return (groups, null);
        }
        catch (Exception ex)
        {
            mc.Logger.Error($"[list_account_groups] Account-group lookup failed: {ex}");
            return (null, ex.Message);
        }
    }
}
