namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// Printer info modtaget ved udskrivning via IPP
/// </summary>
public sealed record IppPrinterInfo(
    string Name,
    IReadOnlyList<string> Formats)
{
    /// <summary>
    /// Support pdf dokukmenter
    /// </summary>
    public bool TakesPdf => Formats.Contains("application/pdf",
        StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Support jpg dokumenter
    /// </summary>
    public bool TakesJpeg => Formats.Contains("image/jpeg",
        StringComparer.OrdinalIgnoreCase);
}
