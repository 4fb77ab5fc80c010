/*
 * Setting names for an internal license billing action, plus a two-value CrawlScope enum. Six of
 * the names, from SaperaConnectionString to Platforms, have the same text as in the health check
 * settings, and the rest add reference, snapshot and reactivation options.
 */
namespace Qualara.SyncTool.Actions.InternalLicenseBillingAction;

internal static class InternalLicenseBillingSettingNames
{
    public const string SaperaConnectionString = nameof(SaperaConnectionString);
    public const string AzureSqlConnectionString = nameof(AzureSqlConnectionString);
    public const string TrustServerCertificate = nameof(TrustServerCertificate);
    public const string DropAndRecreate = nameof(DropAndRecreate);
    public const string SkipCheckFor = nameof(SkipCheckFor);
    public const string Platforms = nameof(Platforms);
    public const string ReferencePlatform = nameof(ReferencePlatform);
    public const string ReferenceDomain = nameof(ReferenceDomain);
    public const string WriteMonthlySnapshot = nameof(WriteMonthlySnapshot);
    public const string ReactivationActivityThreshold = nameof(ReactivationActivityThreshold);
}

/// <summary>
/// How a connector's source tables are read: per tenant, or from a separately configured reference database.
/// </summary>
internal enum CrawlScope
{
    /// <summary>
    /// No numbers are given explicitly, so PerTenant is 0 and Reference is 1, and an unset
    /// CrawlScope field therefore reads as PerTenant.
    /// </summary>
    PerTenant,
    Reference
}
