/*
 * Immutable record describing one table: its company, category, row count, SQL tables and column
 * descriptions.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.SourceDb;

public sealed record TableDescription(
    string Name,
    string Company,
    string Category,
    long Rows,
    string Placeholder,
    IReadOnlyList<string> SqlTables,
    int ProfiledRows,
    IReadOnlyList<ColumnDescription> Columns);
