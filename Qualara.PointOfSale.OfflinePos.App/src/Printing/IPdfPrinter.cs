using Qualara.PointOfSale.OfflinePos.App.Online;

namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>Prints a PDF through the host's print dialog (or a folder); null when done, otherwise the text to show.</summary>
public interface IPdfPrinter
{
    Task<string?> PrintAsync(ReportDocument document);
}

/// <summary>Renders the pages of a PDF as JPEG images, for printers that take no PDF.</summary>
public interface IPdfRasterizer
{
    Task<IReadOnlyList<byte[]>> JpegPagesAsync(byte[] pdf, int dpi);
}

/// <summary>The host's installed printers, printed to by name without a dialog.</summary>
public interface INamedPdfPrinter : IPdfPrinter, IPdfRasterizer
{
    IReadOnlyList<string> Printers { get; }

    Task<string?> PrintAsync(ReportDocument document, string printer, int copies);
}
