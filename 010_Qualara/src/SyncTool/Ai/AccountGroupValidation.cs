/*
 * Checks an organizational unit's account groups against its ledger. It loads the non-deleted
 * balance-sheet and profit-and-loss accounts, every group with its member account ids, and each
 * account's balance. Balances are summed per group under a category taken from a fixed system-name
 * table. Three identities are then derived that must each land within a tolerance of zero: the
 * trial balance, Asset + EquityLiability + ProfitAndLoss, and the total of ungrouped accounts.
 * Accounts found in several groups are also reported, and any exception turns into a failed result
 * with empty lists and zero totals.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai
{
    public static class AccountGroupValidation
    {
        /// <summary>
        /// Absolute deviation from zero an identity may have and still pass, so a computed 0.75
        /// passes while -1.01 fails.
        /// </summary>
        private const decimal Tolerance = 1.0m;

        /// <summary>
        /// Lookup is case-insensitive and only used for system groups. "BankAccounts" maps to
        /// "Subset", which none of the three category totals reads, so that group appears in the
        /// per-group sums but adds nothing to the Asset total.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> CategoryBySystemName =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["Revenue"] = "ProfitAndLoss", ["HourlyWork"] = "ProfitAndLoss", ["Rental"] = "ProfitAndLoss",
                ["CostOfGoods"] = "ProfitAndLoss", ["DirectCosts"] = "ProfitAndLoss", ["ProductionWages"] = "ProfitAndLoss",
                ["StaffCosts"] = "ProfitAndLoss", ["SalesPromotion"] = "ProfitAndLoss", ["VehicleCosts"] = "ProfitAndLoss",
                ["OtherCapacityCosts"] = "ProfitAndLoss", ["Depreciation"] = "ProfitAndLoss", ["BadDebtLoss"] = "ProfitAndLoss",
                ["FinancialIncome"] = "ProfitAndLoss", ["FinancialExpenses"] = "ProfitAndLoss",
                ["FixedAssets"] = "Asset", ["Inventory"] = "Asset", ["TradeReceivables"] = "Asset", ["OtherReceivables"] = "Asset",
                ["Prepayments"] = "Asset", ["CashAndBank"] = "Asset", ["BankAccounts"] = "Subset",
                ["Equity"] = "EquityLiability", ["Provisions"] = "EquityLiability", ["LongTermDebt"] = "EquityLiability",
                ["ShortTermDebt"] = "EquityLiability", ["BankOverdraft"] = "EquityLiability", ["TradePayables"] = "EquityLiability",
                ["VatAndPublicDebt"] = "EquityLiability", ["PayrollLiabilities"] = "EquityLiability"
            };

        // Accounts that may legitimately sit in two groups.
        private static readonly HashSet<string> SanctionedOverlap = new(StringComparer.OrdinalIgnoreCase)
        {
            "CashAndBank", "BankAccounts"
        };

        /// <summary>
        /// Member ids are held in a set, so an account listed twice in one group counts once.
        /// </summary>
        private sealed record GroupWithMembers(string SystemName, string DisplayName, bool IsSystem, HashSet<int> AccountIds);

        /// <summary>
        /// Needs an active session; every service call below runs inside its token scope, and any
        /// exception becomes a Failed result.
        /// </summary>
        public static AccountGroupValidationResult Validate(ModelController mc)
        {
            try
            {
                // The scope carries the session token for the service calls and is disposed when
                // validation ends or throws.
                using (TokenContext.BeginScope(mc.ActiveSessionInfo.Token))
                {
                    // Deleted accounts and kinds other than BalanceSheet and ProfitAndLoss are
                    // dropped here, so they take no part in any sum, identity or overlap check.
                    var accounts = mc.Resolve<IAccountApiServiceClient>().GetAllAccounts(new GetAllAccountsRequest
                    {
                        OrganizationalUnitId = mc.ActiveSessionInfo.OrganizationalUnitId
                    }).UnwrapValue()
                        .Where(a => !a.IsDeleted && (a.AccountKind == AccountKind.BalanceSheet || a.AccountKind == AccountKind.ProfitAndLoss))
                        .ToList();
                    var groups = LoadGroups(mc);

                    // Reverse index from account id to the system names of the groups holding it;
                    // an account in no group gets no key, which is how unmapped accounts are
                    // found.
                    var groupsByAccountId = new Dictionary<int, List<string>>();
                    foreach (var group in groups)
                    {
                        foreach (var id in group.AccountIds)
                        {
                            if (!groupsByAccountId.TryGetValue(id, out var names)) groupsByAccountId[id] = names = new List<string>();
                            names.Add(group.SystemName);
                        }
                    }

                    var financialEntryClient = mc.Resolve<IFinancialEntryApiServiceClient>();
                    var balanceById = new Dictionary<int, decimal>();
                    string balanceError = null;
                    // One balance request per account; a failed lookup is skipped and only the
                    // first error text is kept.
                    foreach (var account in accounts)
                    {
                        var result = financialEntryClient.GetFinancialAccountBalance(new GetFinancialAccountBalanceRequest { AccountId = account.Id });
                        if (result.IsFailed)
                        {
                            balanceError ??= result.Error?.ToString();
                            continue;
                        }
                        balanceById[account.Id] = result.UnwrapValue().Balance;
                    }
                    // Validation fails only when at least one lookup failed and none succeeded;
                    // with partial failures the missing balances count as zero, and with no
                    // accounts at all it goes on with zero totals.
                    if (balanceError != null && balanceById.Count == 0)
                        return Failed("Account balance lookup failed: " + balanceError);

                    decimal BalanceOf(int accountId) => balanceById.TryGetValue(accountId, out var b) ? b : 0m;

                    var groupSums = groups
                        .Select(group =>
                        {
                            // Non-system groups, and system groups whose name is not in the table,
                            // fall into "Custom", which no identity uses.
                            var category = group.IsSystem && CategoryBySystemName.TryGetValue(group.SystemName, out var resolved)
                                ? resolved : "Custom";
                            // Only members with a fetched balance are counted, so members that are
                            // deleted, of another kind or whose lookup failed change neither the
                            // count nor the sum.
                            var foundIds = group.AccountIds.Where(balanceById.ContainsKey).ToList();
                            var sum = foundIds.Sum(BalanceOf);
                            return new AccountGroupSum(group.SystemName, group.DisplayName, category, foundIds.Count, Math.Round(sum, 2));
                        })
                        .OrderBy(g => g.Category).ThenBy(g => g.SystemName)
                        .ToList();

                    // Adds the already rounded per-group sums of one category.
                    decimal GroupSum(string category) => groupSums.Where(g => g.Category == category).Sum(g => g.Sum);

                    var assetSum = GroupSum("Asset");
                    var equityLiabilitySum = GroupSum("EquityLiability");
                    var profitAndLossSum = GroupSum("ProfitAndLoss");

                    // Sorted by absolute balance, largest first, so the biggest coverage gaps lead
                    // the list.
                    var unmapped = accounts.Where(a => !groupsByAccountId.ContainsKey(a.Id))
                        .Select(a => new UnmappedAccount(a.Number, a.DisplayName, a.AccountKind.ToString(), Math.Round(BalanceOf(a.Id), 2)))
                        .OrderByDescending(a => Math.Abs(a.Balance))
                        .ToList();
                    var unmappedSum = Math.Round(unmapped.Sum(a => a.Balance), 2);

                    // An account in CashAndBank and BankAccounts is not reported, but one in
                    // CashAndBank and Inventory is, and so is one in CashAndBank, BankAccounts and
                    // Equity, because every name must be sanctioned.
                    var overlaps = accounts
                        .Where(a => groupsByAccountId.TryGetValue(a.Id, out var names) && names.Count > 1 && !names.All(SanctionedOverlap.Contains))
                        .Select(a => new OverlapAccount(a.Number, a.DisplayName, groupsByAccountId[a.Id]))
                        .ToList();

                    // Sums every fetched account, grouped or not, so it is independent of the
                    // group setup.
                    var trialBalance = Math.Round(accounts.Sum(a => BalanceOf(a.Id)), 2);

                    // Custom and Subset sums are left out; with signed balances the three
                    // categories cancel to zero when the grouping is complete.
                    var residual = Math.Round(assetSum + equityLiabilitySum + profitAndLossSum, 2);
                    var identities = new List<AccountGroupIdentity>
                    {
                        Identity("Bogføringen balancerer (Σ alle bogføringskonti = 0)", trialBalance),
                        Identity("Balancen går i nul (Aktiver + Passiver + Årets resultat = 0)", residual),
                        Identity("Fuld dækning (ingen bogføringskonti udenfor grupperne)", unmappedSum),
                    };

                    return new AccountGroupValidationResult(
                        groupSums, Math.Round(assetSum, 2), Math.Round(equityLiabilitySum, 2), Math.Round(profitAndLossSum, 2),
                        identities, unmapped, unmappedSum, overlaps, trialBalance, null);
                }
            }
            catch (Exception ex)
            {
                return Failed(ex.Message);
            }
        }

        /// <summary>
        /// Expected value is always 0; for example, computed -0.40 passes with tolerance 1.0.
        /// </summary>
        private static AccountGroupIdentity Identity(string name, decimal computed) =>
            new(name, computed, 0, Tolerance, Math.Abs(computed) <= Tolerance);

        /// <summary>
        /// Error result with empty collections and zero totals, so callers can read it without null
        /// checks on the lists.
        /// </summary>
        private static AccountGroupValidationResult Failed(string error) =>
            new(Array.Empty<AccountGroupSum>(), 0, 0, 0, Array.Empty<AccountGroupIdentity>(), Array.Empty<UnmappedAccount>(), 0,
                Array.Empty<OverlapAccount>(), 0, error);

        /// <summary>
        /// Lists the groups through paging, then makes one detail request per group to load its
        /// accounts; a null account list gives an empty member set.
        /// </summary>
        private static IReadOnlyList<GroupWithMembers> LoadGroups(ModelController mc)
        {
            var groupClient = mc.Resolve<IAccountGroupApiServiceClient>();
            var groups = new List<GroupWithMembers>();
            foreach (var group in AccountGroupPaging.FetchAll(groupClient, mc.ActiveSessionInfo.OrganizationalUnitId))
            {
                var detail = groupClient.GetAccountGroup(new GetAccountGroupRequest { Id = group.Id, PropertiesToLoad = AccountGroupProperties.Accounts })
                    .UnwrapGetResultValue();
                var accountIds = (detail.Accounts ?? new List<IAccount>()).Select(a => a.Id).ToHashSet();
                groups.Add(new GroupWithMembers(group.SystemName, group.DisplayName, group.IsSystem, accountIds));
            }
            return groups;
        }
    }
}
