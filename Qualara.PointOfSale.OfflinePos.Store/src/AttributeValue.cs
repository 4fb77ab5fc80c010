/*
 * Holds an attribute's value as optional text, optional number, or both.
 */
using Microsoft.Data.Sqlite;

namespace Qualara.PointOfSale.OfflinePos.Store;

public sealed record AttributeValue(string? Text, double? Number);
