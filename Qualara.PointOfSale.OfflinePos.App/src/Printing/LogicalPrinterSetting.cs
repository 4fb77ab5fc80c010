namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// En af tjenestens navngivne printere og, hvis den er sat, den fysiske printer på denne kasse.
/// </summary>
public sealed record LogicalPrinterSetting(string SystemName, string Name, string? PhysicalName);
