namespace Qualara.SyncTool.Ai;

using Sync.Extensions;

using System.Data;

/// <summary>
/// Wrong data is worse than missing data - so after each import we check, in Sapera, that every row the
/// file supplied is present and that the totals agree.
/// An ImportVerification is the result of that check for one step.
/// </summary>
public sealed record ImportVerification(string Step, string File, string Action, int FileRows, int? FoundInSapera,
    IReadOnlyList<ImportTotal> Totals, bool Verified, IReadOnlyList<string> Notes, int? Keys = null);

/// <summary>A measure total: the file's sum, Sapera's sum and the expected one, with whether they match.</summary>
public sealed record ImportTotal(string Measure, decimal File, decimal? Sapera, decimal? Expected, string ExpectedFrom, bool? Matches);

/// <summary>
/// The Sapera-side result of a check: how many rows/timeline keys are present, plus each measure SUMMED over
/// those rows. <paramref name="Note"/> explains a present-but-unreadable state.
/// </summary>
public sealed record SaperaTotals(int Found, IReadOnlyDictionary<string, decimal> Sums, string Note = null);

/// <summary>One measure: its name and how to read a row's value (<paramref name="BeforeRounding"/>, when given,
/// reads a less-rounded copy of it).</summary>
public sealed record ImportMeasure(string Name, Func<IDataRecord, decimal> FromRow, Func<IDataRecord, decimal> BeforeRounding = null)
{
    /// <summary>A measure read straight from a column; when the column is empty and <paramref name="emptyFallback"/> is
    /// given, an empty <paramref name="column"/> falls back to that one.</summary>
    public static ImportMeasure Column(string column, string emptyFallback = null) =>
        new(column, row => row.GetDecimalOrNull(column) ?? (emptyFallback is null ? null : row.GetDecimalOrNull(emptyFallback)) ?? 0m);
}
