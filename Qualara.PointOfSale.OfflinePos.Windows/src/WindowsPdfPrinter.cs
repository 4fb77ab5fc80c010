/*
 * Turns a PDF report into paper or images. RenderAsync rasterises each page into a GDI+ bitmap,
 * and both the named-printer print and the JPEG export build on those bitmaps and dispose them
 * when done. The print without a named printer instead writes the PDF to a temporary file and
 * hands it to the shell. Print feeds the bitmaps to a PrintDocument whose page-settings and
 * print-page handlers share one page counter. Expected failures come back as the exception
 * message, and null means the job was passed on.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Windows.Data.Pdf;
using Windows.Storage.Streams;

namespace Qualara.PointOfSale.OfflinePos.Windows;

/// <summary>
/// The time provider is used only to stamp the temporary file name in the print without a named
/// printer.
/// </summary>
public sealed class WindowsPdfPrinter(TimeProvider time) : INamedPdfPrinter
{
    // Print pipeline: PDF pages → bitmaps at 300 DPI → PrintDocument on the
    // named Windows printer.
    const double Dpi = 300;

    /// <summary>
    /// Installed printer names, sorted case-insensitively for the current culture; these are the
    /// names that Print accepts.
    /// </summary>
    public IReadOnlyList<string> Printers => [.. PrinterSettings.InstalledPrinters.Cast<string>()
        .Order(StringComparer.CurrentCultureIgnoreCase)];

    public async Task<string?> PrintAsync(ReportDocument document, string printer, int copies)
    {
        try
        {
            // Rendering sits outside the inner try, so if it throws there is no list to dispose
            // and the error goes straight to the catch below.
            var pages = await RenderAsync(document.Pdf, Dpi);
            try
            {
                // PrintDocument.Print blocks until the job is spooled, so it runs on a pool
                // thread, and the bitmaps stay alive until it finishes.
                await Task.Run(() => Print(document.Name, pages, printer, copies));
                return null;
            }
            finally
            {
                pages.ForEach(it => it.Dispose());
            }
        }
        catch (Exception ex) when (ex is IOException or COMException or InvalidPrinterException
            or Win32Exception or UnauthorizedAccessException or InvalidOperationException)
        {
            // Only these exception types become a returned message; any other exception still
            // propagates to the caller.
            return ex.Message;
        }
    }

    // Without a set printer Windows does the printing itself, via the default
    // viewer for PDF files.
    public async Task<string?> PrintAsync(ReportDocument document)
    {
        try
        {
            // Characters that Windows forbids in file names are dropped, so "Rapport: A/B" becomes
            // "Rapport AB".
            var name = string.Concat(document.Name.Split(Path.GetInvalidFileNameChars())).Trim();
            // The HHmmss suffix keeps a later print of the same report from reusing the file; a
            // print at 14:05:09 ends in "140509.pdf".
            var file = Path.Combine(Path.GetTempPath(), $"{name} {time.GetLocalNow():HHmmss}.pdf");
            await File.WriteAllBytesAsync(file, document.Pdf);
            // Opens the file with the app associated with PDF files; the process handle is
            // released at once and the process is not awaited.
            using var opened = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(file) { UseShellExecute = true });
            return null;
        }
        catch (Exception ex) when (ex is IOException or COMException or InvalidPrinterException
            or Win32Exception or UnauthorizedAccessException)
        {
            return ex.Message;
        }
    }

    // JPEG per page, rendered by the same engine as the print above.
    public async Task<IReadOnlyList<byte[]>> JpegPagesAsync(byte[] pdf, int dpi)
    {
        var pages = await RenderAsync(pdf, dpi);
        try
        {
            return [.. pages.Select(page =>
            {
                using var jpeg = new MemoryStream();
                page.Save(jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);
                return jpeg.ToArray();
            })];
        }
        finally
        {
            pages.ForEach(it => it.Dispose());
        }
    }

    static async Task<List<Image>> RenderAsync(byte[] pdf, double dpi = Dpi)
    {
        using var source = new InMemoryRandomAccessStream();
        await source.WriteAsync(pdf.AsBuffer());
        // Rewinds after writing; without this, loading would start reading at the end of the
        // stream.
        source.Seek(0);
        var document = await PdfDocument.LoadFromStreamAsync(source);
        var images = new List<Image>();
        for (var index = 0U; index < document.PageCount; index++)
        {
            using var page = document.GetPage(index);
            using var bitmap = new InMemoryRandomAccessStream();
            await page.RenderToStreamAsync(bitmap,
                new PdfPageRenderOptions { DestinationWidth = (uint)(page.Size.Width * dpi / 96) });
            using var encoded = new MemoryStream();
            using (var whole = bitmap.AsStreamForRead())
                await whole.CopyToAsync(encoded);
            encoded.Position = 0;
            // GDI+ needs the source stream for as long as the image lives, so the Bitmap copy is
            // what is kept, while the image and stream are disposed at the end of each iteration.
            using var image = Image.FromStream(encoded);
            images.Add(new Bitmap(image));
        }
        return images;
    }

    static void Print(string name, IReadOnlyList<Image> pages, string printer, int copies)
    {
        using var document = new PrintDocument();
        document.DocumentName = name;
        document.PrinterSettings.PrinterName = printer;
        // Copies is held between 1 and 99 so the cast to short cannot overflow: 0 becomes 1 and
        // 250 becomes 99.
        document.PrinterSettings.Copies = (short)Math.Clamp(copies, 1, 99);
        // Windows falls back to its default printer on an unknown name, which
        // would print somewhere nobody expects.
        if (!document.PrinterSettings.IsValid)
            throw new InvalidOperationException(Texts.LF("Printeren \"{0}\" findes ikke på pc'en.", printer));

        // Index of the next page to print, shared by both handlers: QueryPageSettings reads it
        // before each page, and PrintPage advances it after drawing.
        var next = 0;
        document.QueryPageSettings += (_, e) =>
            e.PageSettings.Landscape = next < pages.Count && pages[next].Width > pages[next].Height;
        document.PrintPage += (_, e) =>
        {
            var image = pages[next];
            var area = e.MarginBounds;
            // The smaller ratio fits the page inside the margins without distortion. A 2480×3508
            // bitmap in a 650×900 area gives a scale of about 0.2566 and a size of about 636×900,
            // centred with about 7 units to spare on each side.
            var scale = Math.Min((float)area.Width / image.Width, (float)area.Height / image.Height);
            var size = new SizeF(image.Width * scale, image.Height * scale);
            e.Graphics!.DrawImage(image,
                area.Left + (area.Width - size.Width) / 2,
                area.Top + (area.Height - size.Height) / 2,
                size.Width, size.Height);
            // Printing stops once the counter reaches the page count.
            e.HasMorePages = ++next < pages.Count;
        };
        document.Print();
    }
}
