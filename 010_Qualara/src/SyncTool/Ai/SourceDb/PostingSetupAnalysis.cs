/*
 * Derives a proposed category setup from posting combinations and checks it against an existing
 * one. Analyze uses Candidate to score each grouping key by how many items disagree with their
 * group's majority account set. It then picks a key, builds one category per key value with
 * Propose, and adds parent categories either from a second grouping or from a caller-supplied
 * parent map. Compare takes Analyze's full proposal and reports differing, missing and extra
 * categories plus unknown accounts. Deviations takes the same result and lists single items whose
 * accounts differ from their category's. Accounts are compared through Normalize throughout, so
 * blank and "0" both count as no account.
 */
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// Turns the posting combinations read from Dynamics into a proposed categorisation, and compares that with the one Sapera holds today.
///
/// Everything here is pure - no database, no catalogue, no Sapera.
/// </summary>
public static class PostingSetupAnalysis
{
    /// <summary>
    /// Each role is a key into the account dictionaries of combinations and categories. Propose and
    /// Deviations walk the roles in this order, so it also fixes the order of conflict and change
    /// texts. The second element describes the source field.
    /// </summary>
    public static readonly IReadOnlyList<(string Role, string Source)> Roles =
    [
        ("SalesAccountNumber",             "General Posting Setup.[Sales Account], domestic business group"),
        ("SalesAccountWithoutVatNumber",   "General Posting Setup.[Sales Account], export/EU business group"),
        ("CostOfSalesAccountNumber",       "General Posting Setup.[COGS Account]"),
        ("DiscountAccountNumber",          "General Posting Setup.[Sales Line Disc_ Account]"),
        ("AdditionStockAccountNumber",     "Inventory Posting Setup.[Inventory Account]"),
        ("SubstractionStockAccountNumber", "Inventory Posting Setup.[Inventory Account]"),
        ("UsedSalesAccountNumber",         "General Posting Setup.[Sales Account (Trade in)] (JMA), domestic business group"),
    ];

    /// <summary>
    /// Analyze scores each of these fields, and it accepts a requested grouping or parent grouping
    /// only if that matches one of them ignoring case.
    /// </summary>
    public static readonly IReadOnlyList<string> GroupingKeys =
        ["Inventory Posting Group", "Gen_ Prod_ Posting Group", "Item Category Code"];

    /// <summary>
    /// Caps the example lines each grouping candidate keeps.
    /// </summary>
    private const int MaxExamples = 15;
    /// <summary>
    /// Caps the shortened row list in the result; the full proposal and its count are returned
    /// alongside it.
    /// </summary>
    private const int MaxProposalRows = 400;

    /// <summary>
    /// <paramref name="groupBy"/> fixes the grouping instead of picking the one with the fewest deviating items.
    /// <paramref name="descriptions"/> names the categories by the description of their code rather than by the code itself.
    /// </summary>
    public static PostingSetupResult Analyze(IReadOnlyList<BcPostingCombination> combinations,
            IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>> descriptions, string? groupBy,
            IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>>? parents = null, string? parentBy = null)
    {
        IReadOnlyDictionary<string, string> names;
        List<ProposedCategory> proposal;

        List<GroupingCandidate> candidates = [.. GroupingKeys.Select(key => Candidate(combinations, key))];
        // The fewest deviating items wins, and a tie goes to the key with fewer groups; e.g. 30
        // deviating over 12 groups beats 30 over 40.
        string automatic = candidates.OrderBy(it => it.DeviatingItems).ThenBy(it => it.Groups).First().Key;
        // A requested grouping is mapped to its spelling in GroupingKeys so later key lookups
        // match; an unknown name falls back silently to the automatic choice.
        string chosen = groupBy is not null && GroupingKeys.Contains(groupBy, StringComparer.OrdinalIgnoreCase)
            ? GroupingKeys.First(it => it.Equals(groupBy, StringComparison.OrdinalIgnoreCase))
            : automatic;

        names = descriptions.GetValueOrDefault(chosen) ?? new Dictionary<string, string>();
        // A parent grouping equal to the chosen grouping is dropped, since every category would
        // then be its own parent.
        string? parentGrouping = parentBy is not null && GroupingKeys.Contains(parentBy, StringComparer.OrdinalIgnoreCase) && !parentBy.Equals(chosen, StringComparison.OrdinalIgnoreCase)
            ? GroupingKeys.First(it => it.Equals(parentBy, StringComparison.OrdinalIgnoreCase)) : null;

        // Supplied by the caller or, with a parent grouping, taken from the combinations themselves: the parent most of the
        // category's items fall under.
        IReadOnlyDictionary<string, string> parentOf = parentGrouping is null
            ? parents?.GetValueOrDefault(chosen) ?? new Dictionary<string, string>()
            : combinations.GroupBy(it => it.Key(chosen), StringComparer.OrdinalIgnoreCase)
                          .ToDictionary(group => group.Key,
                                        group => group.GroupBy(it => it.Key(parentGrouping!), StringComparer.OrdinalIgnoreCase)
                                                      .OrderByDescending(set => set.Sum(combination => combination.Items)).First().Key,
                                        StringComparer.OrdinalIgnoreCase);

        // Blank parents count as none. With a parent grouping, a category whose combinations carry
        // 30 items under X and 10 under Y gets parent X; on a tie the parent met first wins.
        string? ParentOf(string code) =>
            parentOf.TryGetValue(code, out string? parent) && !string.IsNullOrWhiteSpace(parent) ? parent : null;

        // Builds one category per distinct value of the chosen key, compared ignoring case. An
        // empty key value forms its own category, which is reported below and then dropped.
        proposal = combinations.GroupBy(it => it.Key(chosen), StringComparer.OrdinalIgnoreCase)
                               .Select(group => Propose(group.Key, names.GetValueOrDefault(group.Key), group.ToList()) with { ParentIdentifier = ParentOf(group.Key) })
                               .ToList();

        List<string> notes = [];
        // Holds every identifier already proposed, so each parent is added once and never under a
        // category's identifier.
        HashSet<string> known = proposal.Select(it => it.Identifier).ToHashSet(StringComparer.OrdinalIgnoreCase);

        if (parentGrouping is not null)
        {
            IReadOnlyDictionary<string, string> parentNames = descriptions.GetValueOrDefault(parentGrouping) ?? new Dictionary<string, string>();
            // Only parent values some category points at become parent rows. Each gets the
            // majority accounts over all combinations under that parent, but no item count and no
            // conflicts.
            foreach (IGrouping<string, BcPostingCombination> group in combinations.GroupBy(it => it.Key(parentGrouping), StringComparer.OrdinalIgnoreCase)
                                                                                   .Where(group => proposal.Any(it => string.Equals(it.ParentIdentifier, group.Key, StringComparison.OrdinalIgnoreCase))))
            {
                if (!known.Add(group.Key))
                {
                    notes.Add($"'{group.Key}' is both a category and a parent: rename one before importing.");
                    continue;
                }
                proposal.Add(Propose(group.Key, parentNames.GetValueOrDefault(group.Key), group.ToList()) with
                {
                    Items = 0,
                    IsParent = true,
                    Conflicts = null
                });
            }
        }
        else
        {
            // Walk up the parent map until a parent has none above it.
            Queue<string> queue = new(proposal.Select(it => it.ParentIdentifier).OfType<string>());
            // Because a parent is skipped once known, a cycle in the parent map cannot loop
            // forever. A parent that is already a category is skipped here without a note, unlike
            // in the branch above.
            while (queue.TryDequeue(out string? parent))
            {
                if (!known.Add(parent)) continue;
                // Parents from the map carry no accounts, so Compare finds no account differences
                // for them.
                proposal.Add(new ProposedCategory(parent, Clean(names.GetValueOrDefault(parent) ?? parent), 0, new Dictionary<string, string>(), null)
                {
                    ParentIdentifier = ParentOf(parent),
                    IsParent = true
                });
                string? above = ParentOf(parent);
                if (above is not null) queue.Enqueue(above);
            }
        }
        foreach (ProposedCategory orphan in proposal.Where(it => it.Identifier.Length == 0))
            notes.Add($"{orphan.Items} items have no {chosen}: give them one before importing, or they get no category.");

        // Parent rows sort first, then all rows sort by identifier. Empty-identifier rows are
        // removed only after their note has been written.
        proposal = [.. proposal.Where(it => it.Identifier.Length > 0).OrderBy(it => it.IsParent ? 0 : 1).ThenBy(it => it.Identifier, StringComparer.OrdinalIgnoreCase)];
        return new(chosen, automatic, candidates, [.. proposal.Take(MaxProposalRows)], proposal.Count, proposal)
        {
            ParentBy = parentGrouping,
            Notes = notes
        };
    }

    /// <summary>
    /// <paramref name="proposal"/> is the full proposal - differences are worked out for every proposed category Sapera also holds;
    /// the ones missing in Sapera and the ones only Sapera holds are listed apart.
    /// </summary>
    public static SaperaComparison Compare(IReadOnlyList<ProposedCategory> proposal, IReadOnlyList<SaperaCategoryAccounts> sapera,
        IReadOnlySet<string>? saperaAccounts)
    {
        // Identifiers must be unique ignoring case; otherwise ToDictionary throws
        // ArgumentException.
        Dictionary<string, SaperaCategoryAccounts> byIdentifier = sapera.ToDictionary(it => it.Identifier, StringComparer.OrdinalIgnoreCase);
        List<CategoryDifference> differences = [];
        List<string> missing = [];
        List<string>? unknownAccounts;
        int identical = 0;

        foreach (ProposedCategory category in proposal)
        {
            if (!byIdentifier.TryGetValue(category.Identifier, out SaperaCategoryAccounts? existing)) { missing.Add(category.Identifier); continue; }
            // A role differs only when the normalized values differ ignoring case, so blank
            // against "0" is no change. Roles held only on the existing side are not checked.
            List<string> changes = category.Accounts
                                           .Where(it => !string.Equals(Normalize(it.Value), Normalize(existing.Accounts.GetValueOrDefault(it.Key)), StringComparison.OrdinalIgnoreCase))
                                           .Select(it => $"{it.Key}: BC {Show(it.Value)} / Sapera {Show(existing.Accounts.GetValueOrDefault(it.Key))}")
                                           .ToList();
            if (changes.Count == 0) { identical++; continue; }
            differences.Add(new(category.Identifier, existing.DisplayName, changes));
        }

        HashSet<string> proposed = proposal.Select(it => it.Identifier).ToHashSet(StringComparer.OrdinalIgnoreCase);

        // Is every account the proposal uses one Sapera knows at all? One it lacks would not be found when the setup imports.
        if (saperaAccounts is null) { unknownAccounts = null; }
        else
        {
            // Values are checked as stored, not normalized, with ordinal case-sensitive matching.
            // A null account set means no check, and it yields null rather than an empty list.
            unknownAccounts = [.. proposal.SelectMany(it => it.Accounts.Values).Where(it => !string.IsNullOrWhiteSpace(it) && !saperaAccounts.Contains(it)).Distinct(StringComparer.Ordinal).OrderBy(it => it, StringComparer.Ordinal)];
        }

        // The counts cover everything, but the listed missing, differing and extra categories are
        // each capped at 60.
        return new(sapera.Count, identical, missing.Count, [.. missing.Take(60)], differences.Count, [.. differences.Take(60)],
                   [.. sapera.Where(it => !proposed.Contains(it.Identifier)).Select(it => $"{it.Identifier} {it.DisplayName}").Take(60)],
                   unknownAccounts);
    }

    private static GroupingCandidate Candidate(IReadOnlyList<BcPostingCombination> combinations, string key)
    {
        List<IGrouping<string, BcPostingCombination>> groups = combinations.GroupBy(it => it.Key(key), StringComparer.OrdinalIgnoreCase).ToList();
        // For each group, item counts are summed per distinct account signature, largest first,
        // and every item outside the largest set deviates. E.g. sets of 70, 20 and 10 items give
        // 30 deviating of 100 across 3 sets. Groups with a single set are dropped, so only
        // deviating groups are listed, worst first.
        List<(string Group, int Sets, int Items, int Deviating)> details =
            (from @group in groups
             let sets = @group.GroupBy(it => it.AccountSignature()).Select(set => set.Sum(it => it.Items)).OrderByDescending(it => it).ToList()
             let total = sets.Sum()
             select (Group: @group.Key, Sets: sets.Count, Items: total, Deviating: total - sets[0]))
            .Where(it => it.Sets > 1).OrderByDescending(it => it.Deviating).ToList();

        int items = combinations.Sum(it => it.Items);
        int deviating = details.Sum(it => it.Deviating);
        // The percentage is the share of items in their group's majority set, to one decimal: 1000
        // items with 30 deviating gives 97.0. No items at all counts as 100.
        return new(key, groups.Count, details.Count, deviating, items == 0 ? 100 : Math.Round(100.0 * (items - deviating) / items, 1),
                   [.. details.Take(MaxExamples).Select(it => $"{(it.Group.Length == 0 ? "(tom)" : it.Group)}: {it.Deviating} af {it.Items} varer afviger fra gruppens flertal ({it.Sets} kontosæt)")]);
    }

    private static ProposedCategory Propose(string identifier, string? displayName, List<BcPostingCombination> combinations)
    {
        int items = combinations.Sum(it => it.Items);
        Dictionary<string, string?> accounts = [];
        List<string> conflicts = [];

        foreach ((string role, _) in Roles)
        {
            // Items are tallied per normalized account for this role, biggest first. Propose is
            // only given non-empty groups, so tally[0] always exists.
            List<(string? Account, int Items)> tally = combinations
                .GroupBy(it => Normalize(it.Accounts.GetValueOrDefault(role)), StringComparer.OrdinalIgnoreCase)
                .Select(it => (it.Key, Sum: it.Sum(combination => combination.Items)))
                .OrderByDescending(it => it.Sum).ToList();

            // The majority account wins, and a tie goes to the value met first. Any second value,
            // including none, records a conflict: 12 items on one account and 3 with none keeps
            // that account and lists both.
            accounts[role] = tally[0].Account;
            if (tally.Count > 1) conflicts.Add($"{role}: {string.Join(", ", tally.Select(it => $"{Show(it.Account)} ({it.Items} varer)"))}");
        }

        return new(identifier, Clean(displayName ?? identifier), items, accounts, conflicts.Count > 0 ? conflicts : null);
    }

    /// <summary>
    /// <paramref name="usedSince"/> limits the report to items last used since then, so a setup whose Sapera side is years stale does
    /// not answer every item in stock.  Items never used are left out then.
    /// </summary>
    public static IReadOnlyList<DeviatingItem> Deviations(IReadOnlyList<BcPostingItem> items, PostingSetupResult result, DateTime? usedSince = null)
    {
        // Only non-parent categories hold items, so parents are left out of this lookup.
        Dictionary<string, ProposedCategory> byKey = result.All.Where(it => !it.IsParent).ToDictionary(it => it.Identifier, StringComparer.OrdinalIgnoreCase);
        List<DeviatingItem> deviating = [];

        foreach (BcPostingItem item in items)
        {
            if (usedSince is not null && !(item.LastUsed >= usedSince)) continue;
            // Items whose key matches no category, such as those with an empty key, are skipped.
            if (!byKey.TryGetValue(item.Combination.Key(result.GroupBy), out ProposedCategory? category)) continue;

            // Each change reads as the item's value followed by the category's value, with the
            // none placeholder shown for missing accounts.
            List<string> changes = Roles
                .Where(role => !string.Equals(Normalize(item.Combination.Accounts.GetValueOrDefault(role.Role)),
                                              Normalize(category.Accounts.GetValueOrDefault(role.Role)), StringComparison.OrdinalIgnoreCase))
                .Select(role => $"{role.Role}: {Show(Normalize(item.Combination.Accounts.GetValueOrDefault(role.Role)))} → {Show(category.Accounts.GetValueOrDefault(role.Role))}")
                .ToList();
            if (changes.Count > 0)
                deviating.Add(new(item.No, Clean(item.Description), category.Identifier, category.DisplayName, item.Combination.GenProdPostingGroup, item.Combination.InventoryPostingGroup, string.Join("; ", changes))
                { LastUsed = item.LastUsed });
        }

        // Results are sorted by category, then by item number, both ignoring case.
        return [.. deviating.OrderBy(it => it.Category, StringComparer.OrdinalIgnoreCase).ThenBy(it => it.ItemNo, StringComparer.OrdinalIgnoreCase)];
    }

    /// <summary>
    /// Collapses every run of whitespace, line breaks included, to one space and trims the ends. It
    /// is used on display names and item descriptions.
    /// </summary>
    public static string Clean(string text) => Regex.Replace(text, @"\s+", " ").Trim();

    /// <summary>
    /// Blank and "0" both mean no account, so they compare equal and never form a conflict between
    /// themselves.
    /// </summary>
    private static string? Normalize(string? account) => string.IsNullOrWhiteSpace(account) || account == "0" ? null : account.Trim();
    /// <summary>
    /// Gives the placeholder used in texts for a missing account.
    /// </summary>
    private static string Show(string? account) => account ?? "(ingen)";
}
