using System;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// A single (product, stockdate, serial, count) appearance in an online draft.
/// </summary>
public sealed record RevertibleCount(string Draft, DateTimeOffset StockDate, string Identifier, string Product, string Variant, string SerialNumber, decimal Count);
