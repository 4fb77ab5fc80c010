/*
 * Saves each PDF report as a file in a folder, creating the folder if needed, and returns null.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// Udskriv pdf dokumenter til folder
/// </summary>
public sealed class FolderPdfPrinter(string folder, TimeProvider time) :
    IPdfPrinter
{
    /// <summary>
    /// Udskriv pdf til folder
    /// </summary>
    public async Task<string?> PrintAsync(ReportDocument document)
    {
        Directory.CreateDirectory(folder);
        // Invalid file-name characters are removed from the document name, and the local time to
        // the millisecond is appended.
        await File.WriteAllBytesAsync(Path.Combine(folder,
                $"{string.Concat(document.Name
                    .Split(Path.GetInvalidFileNameChars())).Trim()} {
                        time.GetLocalNow().DateTime.ToString("HHmmssfff")}.pdf"),
            document.Pdf);
        return null;
    }
}
