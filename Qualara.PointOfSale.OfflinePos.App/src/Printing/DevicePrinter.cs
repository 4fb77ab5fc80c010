namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>One printer on the device, with whether the platform prints a PDF directly into it.</summary>
public sealed record DevicePrinter(string PhysicalName, string Name, bool PrintsPdf);
