namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// One posting setup with its number of items and the account values of the current
/// right side (per role index).
/// </summary>
public sealed record BcPostingCombination(string InventoryPostingGroup, string GenProdPostingGroup, string ItemCategoryCode, int Items,
    IReadOnlyDictionary<string, string> Accounts)
{
    /// <summary>Value of this combination for the given grouping level.</summary>
    public string Key(string grouping) => grouping switch
    {
        "Inventory Posting Group" => InventoryPostingGroup,
        "Gen_ Prod_ Posting Group" => GenProdPostingGroup,
        _ => ItemCategoryCode
    };

    /// <summary>
    /// Signature over all right-hand posting accounts; non-assigned accounts (empty or "0")
    /// are excluded so that a level (e.g. category) without its own setup matches the parent level.
    /// </summary>
    public string AccountSignature() => string.Join("|", PostingSetupAnalysis.Roles
        .Select(it => Accounts.GetValueOrDefault(it.Role) is { Length: > 0 } value && value != "0" ? value : ""));
}

/// <summary>A possible grouping level with how well it holds on this database.</summary>
public sealed record GroupingCandidate(string Key, int Groups, int InconsistentGroups, int DeviatingItems, double ConsistentShare,
    IReadOnlyList<string> Examples);

/// <summary>A category proposed for a label.</summary>
public sealed record ProposedCategory(string Identifier, string DisplayName, int Items, IReadOnlyDictionary<string, string> Accounts,
    IReadOnlyList<string> Conflicts)
{
    /// <summary>
    /// Category that this category is meaningfully derived from (shares the posting setup accounts
    /// with it), or null for top-level categories.
    /// </summary>
    public string ParentIdentifier { get; init; }

    /// <summary>True when other categories live below this category (recursively).</summary>
    public bool IsParent { get; init; }
}

/// <summary>An item not resolved by its category (missing or a deviating combination).</summary>
public sealed record DeviatingItem(string ItemNo, string Description, string Category, string CategoryName, string GenProdPostingGroup,
    string InventoryPostingGroup, string Changes)
{
    /// <summary>Last ledger entry of this item. Set by <see cref="PostingGroupAnalyzer.Analyze"/>.</summary>
    public DateTime? LastUsed { get; init; }
}

/// <summary>One setup row in the source reference data.</summary>
public sealed record BcPostingItem(string No, string Description, BcPostingCombination Combination)
{
    /// <summary>Last G/L entry of this setup on the source. Set by <see cref="PostingGroupAnalyzer.GetPostingSetupItems"/>.</summary>
    public DateTime? LastUsed { get; init; }
}
