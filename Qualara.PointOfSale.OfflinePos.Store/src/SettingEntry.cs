namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>One setting in its typed form.</summary>
public sealed record SettingEntry(string? StringValue, int? IntValue, bool? BoolValue, decimal? DecimalValue);
