/*
 * Offers every printer installed in Windows as a choice whose label and address are both the
 * printer name, and sends receipt bytes to one of them unchanged through the winspool API on a
 * pool thread. Send opens the printer, starts a RAW document and a page, and writes the whole
 * array. It then ends the page, the document and the handle in reverse order, with finally blocks
 * closing the document and handle whenever they were opened. A failing open, start or write throws
 * InvalidOperationException wrapping a Win32Exception that carries the Windows error code.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Windows;

// Hands the fiscal receipt to the printer defined in Windows under its own
// driver — never the PDF stack, so nothing resizes it on its way to paper.
// The stream is sent verbatim, as RAW data, to the Windows print spooler.
public sealed class WindowsPrinterConnector : IPrinterConnector
{
    /// <summary>
    /// Tags every PrinterChoice that this connector produces, alongside the printer name.
    /// </summary>
    public string Kind => "windows";

    public PrinterSource Source => new(Texts.L("Windows"),
        Texts.L("Installér printeren i Windows (med producentens driver), og find den her."),
        Texts.L("Ingen printere installeret i Windows."));

    public Task<IReadOnlyList<PrinterChoice>> FindAsync() => Task.FromResult<IReadOnlyList<PrinterChoice>>(
        [.. System.Drawing.Printing.PrinterSettings.InstalledPrinters.Cast<string>()
            .Order(StringComparer.CurrentCultureIgnoreCase)
            .Select(it => new PrinterChoice(Kind, it, it))]);

    /// <summary>
    /// The token only stops the work from starting; once Send is running it is not checked.
    /// </summary>
    public Task SendAsync(PrinterChoice printer, byte[] data, CancellationToken cancellation) =>
        Task.Run(() => Send(printer.Address, data), cancellation);

    static void Send(string name, byte[] data)
    {
        // Win32Exception picks up the last Windows error, which SetLastError on the import keeps
        // available for it.
        if (!OpenPrinter(name, out var handle, nint.Zero))
            throw new InvalidOperationException(Texts.L("Printeren findes ikke i Windows"), new Win32Exception());
        try
        {
            // RAW tells the spooler to pass the bytes through without the driver rendering them.
            // OutputFile stays null so the job goes to the printer's own port, and Name is the job
            // name shown in the print queue.
            var document = new DocInfo { Name = "Misavia Go", DataType = "RAW" };
            // Level 1 tells the spooler to read DocInfo as the level-1 document info; the call
            // returns the job id, or 0 on failure.
            if (StartDocPrinter(handle, 1, document) is 0)
                throw new InvalidOperationException(Texts.L("Printeren tog ikke imod udskriften"), new Win32Exception());
            try
            {
                // The written count is compared as well, so a partial write is treated as a
                // failure.
                if (!StartPagePrinter(handle) || !WritePrinter(handle, data, data.Length, out var written)
                    || written != data.Length)
                    throw new InvalidOperationException(Texts.L("Printeren tog ikke imod udskriften"), new Win32Exception());
                // Reached only when the page started and the whole array was written.
                EndPagePrinter(handle);
            }
            finally
            {
                // Closes the job even after a failed page start or write.
                EndDocPrinter(handle);
            }
        }
        finally
        {
            // Runs whenever OpenPrinter succeeded, whatever happened to the job.
            ClosePrinter(handle);
        }
    }

    [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
    static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPWStr)] string name, out nint handle, nint defaults);

    [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
    static extern bool ClosePrinter(nint handle);

    [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
    static extern int StartDocPrinter(nint handle, int level, [In] DocInfo document);

    [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true)]
    static extern bool EndDocPrinter(nint handle);

    [DllImport("winspool.drv", EntryPoint = "StartPagePrinter", SetLastError = true)]
    static extern bool StartPagePrinter(nint handle);

    [DllImport("winspool.drv", EntryPoint = "EndPagePrinter", SetLastError = true)]
    static extern bool EndPagePrinter(nint handle);

    [DllImport("winspool.drv", EntryPoint = "WritePrinter", SetLastError = true)]
    static extern bool WritePrinter(nint handle, byte[] data, int length, out int written);

    /// <summary>
    /// Field order mirrors the level-1 document info (document name, output file, data type);
    /// reordering the fields would swap what the spooler reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    sealed class DocInfo
    {
        [MarshalAs(UnmanagedType.LPWStr)] public string? Name;
        [MarshalAs(UnmanagedType.LPWStr)] public string? OutputFile;
        [MarshalAs(UnmanagedType.LPWStr)] public string? DataType;
    }
}
