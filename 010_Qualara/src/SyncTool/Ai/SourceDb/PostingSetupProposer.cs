/*
 * Immutable records that carry results: a proposal of posting categories built by one grouping
 * with its candidate alternatives, and a comparison of categories with Sapera's, keeping counts
 * beside example lists.
 */
namespace Qualara.SyncTool.Ai.SourceDb;

public sealed record PostingSetupResult(
    string GroupBy,
    string Recommended,
    IReadOnlyList<GroupingCandidate> Candidates,
    IReadOnlyList<ProposedCategory> Proposal,
    int ProposedCategories,
    IReadOnlyList<ProposedCategory> All)
{
    public string? ParentBy { get; init; }
    /// <summary>
    /// Starts as an empty array, so callers that never set notes get an empty list instead of null.
    /// </summary>
    public IReadOnlyList<string> Notes { get; init; } = Array.Empty<string>();
}

public sealed record CategoryDifference(string Identifier, string SaperaName, IReadOnlyList<string> Differences);

public sealed record SaperaCategoryAccounts(string Identifier, string DisplayName, IReadOnlyDictionary<string, string> Accounts);

public sealed record SaperaComparison(
    int SaperaCategories,
    int Matching,
    int MissingInSapera,
    IReadOnlyList<string> MissingExamples,
    int Differing,
    IReadOnlyList<CategoryDifference> DifferingExamples,
    IReadOnlyList<string> OnlyInSapera,
    IReadOnlyList<string> AccountsNotInSaperaChart);
