/*
 * Immutable records describe individual changes; a product field change leaves MaxLength null
 * unless a value is given.
 */
namespace Qualara.SyncTool.Ai;

public sealed record SalesOrderTypeChange(string SystemName, string DisplayName);

public sealed record StandardAccountChange(int Account, int StandardAccount);

public sealed record ProductFieldChange(string SystemName, string DisplayName, string Kind, int? MaxLength = null);
