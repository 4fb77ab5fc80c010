/*
 * Reads the whole chart of accounts for the session's organizational unit in one call, drops
 * deleted accounts, optionally filters by name, and returns ChartAccountInfo records ordered by
 * account number. When group memberships are requested, LoadGroupMemberships makes one
 * GetAccountGroup call per account group to build a map from account id to group system names,
 * which List then joins on account id. Errors are logged and returned as a message in the tuple
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// The live chart of accounts from Sapera, without deleted accounts and ordered by account number. Read-only.
/// </summary>
public static class SaperaChartOfAccountsLookup
{
    /// <param name="nameContains">Case-insensitive substring filter on the account name; <c>null</c> = every account.</param>
    public static (IReadOnlyList<ChartAccountInfo>? accounts, string? error) List(ModelController mc, bool includeGroupMemberships, string? nameContains)
    {
        try
        {
            // The scope is disposed only when the method returns, so it also covers the service
            // calls made inside LoadGroupMemberships.
            using var scope = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(mc.ActiveSessionInfo.Token);
            Qualara.Accounting.Web.ServiceClients.IAccountApiServiceClient accountClient =
                mc.Resolve<Qualara.Accounting.Web.ServiceClients.IAccountApiServiceClient>();
            // One call for the whole chart of accounts — the call is a bare IList<IAccount>, no paging.
            GetAllAccountsRequest request = new()
            {
                OrganizationalUnitId = mc.ActiveSessionInfo.OrganizationalUnitId.ToOptional()
            };
            IList<IAccount> chart = accountClient.GetAllAccounts(request).UnwrapValue();
            var accounts = chart
                .Where(account => !account.IsDeleted)
                .ToList();
            // Memberships cost one extra request per group, so they are fetched only on request.
            // The empty dictionary used otherwise is never read, because the projection checks the
            // same flag.
            Dictionary<int, List<string>> groupsByAccountId = includeGroupMemberships ? LoadGroupMemberships(mc) : new();
            // An account in no group gets an empty list when memberships were requested and null
            // when they were not, which keeps those two cases apart for the caller.
            IReadOnlyList<ChartAccountInfo> result = accounts
                .Where(account => nameContains == null || account.DisplayName.Contains(nameContains, StringComparison.OrdinalIgnoreCase))
                .OrderBy(account => account.Number)
                .Select(account => new ChartAccountInfo(
                    account.Number,
                    account.DisplayName,
                    account.AccountKind.ToString(),
                    includeGroupMemberships
                        ? (groupsByAccountId.TryGetValue(account.Id, out List<string>? groups) ? groups : new List<string>())
                        : null))
                .ToList();
            return (result, null);
        }
        catch (Exception ex)
        {
            mc.Logger.Error($"[get_chart_of_accounts] Chart-of-accounts lookup failed: {ex}");
            return (null, ex.Message);
        }
    }

    /// <summary>
    /// Account-id -> group system names, walked across every account group through GetAccountGroup's Accounts property.
    /// </summary>
    private static Dictionary<int, List<string>> LoadGroupMemberships(ModelController mc)
    {
        Dictionary<int, List<string>> membershipsByAccountId = new();
        Qualara.Accounting.Web.ServiceClients.IAccountGroupApiServiceClient accountGroupClient =
            mc.Resolve<Qualara.Accounting.Web.ServiceClients.IAccountGroupApiServiceClient>();
        var groups = AccountGroupPaging.FetchAll(accountGroupClient, mc.ActiveSessionInfo.OrganizationalUnitId);
        foreach (Qualara.Accounting.Web.ServiceClients.AccountGroup group in groups)
        {
            // Each paged group is loaded again with PropertiesToLoad set to Accounts, because the
            // member list is read only from this per-group response.
            var request = new Qualara.Accounting.Web.ServiceClients.GetAccountGroupRequest
            {
                Id = group.Id,
                PropertiesToLoad = Qualara.Accounting.Web.ServiceClients.AccountGroupProperties.Accounts
            };
            Qualara.Accounting.Web.ServiceClients.AccountGroup loaded = accountGroupClient.GetAccountGroup(request).UnwrapGetResultValue();
            // A group that comes back with no Accounts is treated as having no members.
            var members = loaded.Accounts ?? new List<Qualara.Accounting.Web.ServiceClients.IAccount>();
            foreach (Qualara.Accounting.Web.ServiceClients.IAccount member in members)
            {
                // An account in several groups collects each group's system name, in the order the
                // pager returned the groups. A group that lists the same account twice adds its
                // name twice.
                if (!membershipsByAccountId.TryGetValue(member.Id, out var systemNames))
                {
                    membershipsByAccountId[member.Id] = systemNames = new List<string>();
                }
                systemNames.Add(group.SystemName);
            }
        }
        return membershipsByAccountId;
    }
}
