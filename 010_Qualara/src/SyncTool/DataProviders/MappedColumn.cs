namespace Qualara.SyncTool.DataProviders;

/// <summary>
/// One output column of a mapped record: which destination column it feeds, which source
/// ordinal it reads, and the Prefix/Postfix applied to its value.
/// </summary>
public sealed record MappedColumn(string DestinationColumn, int SourceOrdinal, string? Prefix, string? Postfix);
