namespace Qualara.SyncTool.Actions.InternalLicenseBillingAction;

/// <summary>
/// One crawl: its write target, scope and the SQL that runs there.
/// </summary>
internal sealed record CrawlDefinition(
    string Name,
    string StagingTable,
    CrawlScope Scope,
    string Sql)
{
    /// <summary>
    /// Opt-in flag, false unless set; lets the crawl tolerate a missing database object.
    /// </summary>
    public bool TolerateMissingObject { get; init; }
}
