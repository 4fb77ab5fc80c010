/*
 * Immutable positional record grouping a database's companies, the selected company, table counts
 * and extension app names.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// PlanFiles is nullable, so an absent count stays distinct from zero.
/// </summary>
public sealed record ConnectResult(
    string Database,
    IReadOnlyList<string> Companies,
    string Company,
    int Tables,
    int TablesWithData,
    IReadOnlyDictionary<string, int> TablesWithDataByCategory,
    int TablesWithMetadata,
    IReadOnlyList<string> ExtensionApps,
    int? PlanFiles);
