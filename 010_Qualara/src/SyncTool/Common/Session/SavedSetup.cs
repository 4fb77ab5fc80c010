/*
 * Metadata for one saved setup, stored as JSON beside its definition.
 */
namespace Qualara.SyncTool.Common.Session;

public sealed record SavedSetup(string Id, string Name, string ActionName, DateTimeOffset SavedAt, string SavedBy);
