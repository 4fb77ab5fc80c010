using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// The result of one query, as display-ready strings, together with the <paramref name="Sql"/>
/// that produced it.
/// </summary>
public sealed record QueryResult(
    IReadOnlyList<string> Columns, IReadOnlyList<IReadOnlyList<string>> Rows, bool MoreRows, string Sql);
