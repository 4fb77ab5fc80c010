/*
 * Each name comes from nameof and so equals its constant. The list holds two connection strings, a
 * platform list, a look-back in months, two contributor thresholds, a supplier exclusion setting
 * and a drop-and-recreate flag.
 */
namespace Qualara.SyncTool.Actions.InternalMarketPriceAction;

/// <summary>
/// Settings for the internal market and price data action.
/// </summary>
internal static class InternalMarketPriceSettingNames
{
    public const string SaperaConnectionString = nameof(SaperaConnectionString);
    public const string AzureSqlConnectionString = nameof(AzureSqlConnectionString);
    public const string Platforms = nameof(Platforms);
    public const string MonthsBack = nameof(MonthsBack);
    /// <summary>
    /// MinContributors and HighReliabilityContributors are two separate counts.
    /// </summary>
    public const string MinContributors = nameof(MinContributors);
    public const string HighReliabilityContributors = nameof(HighReliabilityContributors);
    public const string ExcludeSuppliersLike = nameof(ExcludeSuppliersLike);
    public const string DropAndRecreate = nameof(DropAndRecreate);
}
