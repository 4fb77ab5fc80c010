/*
 * Pairs a health check's name and SQL text with its category, as an immutable record compared by
 * value.
 */
namespace Qualara.SyncTool.Actions.InternalHealthCheckAction;

internal sealed record HealthCheckDefinition(string Name, string Sql, string Category);
