/*
 * Stores one network printer's address, name and accepted document formats in the outbox settings,
 * and prints report PDFs to it over IPP carried on HTTP. ConfigureAsync asks the printer for its
 * attributes and stores its answer. PrintAsync reads those stored settings back and sends either
 * the PDF or one JPEG job per page. Both calls build the binary request with Request, using Job's
 * attributes for print jobs. They post it through SendAsync, which also parses the reply, to the
 * endpoint that Target derives from the typed address.
 */
using System.Buffers.Binary;
using System.Net.Http.Headers;
using System.Text;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.Extensions.DependencyInjection;

namespace Qualara.PointOfSale.OfflinePos.App.Printing;

/// <summary>
/// The A4 printer reached over IPP (port 631) by its address: PDF goes as it is; a printer that takes
/// only JPEG gets the pages as images, when the host can render them (<see cref="IPdfRasterizer"/>).
/// </summary>
public sealed class IppPrinter(Outbox outbox, IServiceProvider services)
{
    /// <summary>
    /// ConfigureAsync writes these three keys together and Remove clears them together;
    /// IsConfigured depends only on the address key.
    /// </summary>
    private const string AddressKey = "ipp_printer_address", NameKey = "ipp_printer_name", FormatsKey = "ipp_printer_formats";
    /// <summary>
    /// IPP operation ids, written as the two bytes after the version in Request.
    /// </summary>
    private const short GetPrinterAttributes = 0x000B, PrintJob = 0x0002;
    /// <summary>
    /// One client is shared by every instance; a request waiting more than 60 seconds throws, and
    /// PrintAsync turns that into its not-responding text.
    /// </summary>
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(60) };

    public bool IsConfigured => Address is not null;

    public string? Address => outbox.GetSetting(AddressKey);

    public string? Name => outbox.GetSetting(NameKey);

    /// <summary>Asks the printer at the address what it is and takes it as the A4 printer; throws when none answers.</summary>
    public async Task<IppPrinterInfo> ConfigureAsync(string address)
    {
        address = address.Trim();
        // Nothing is stored until the printer has answered without error, so a failed lookup
        // throws and leaves any earlier printer's settings as they were.
        var answer = await SendAsync(Target(address), Request(GetPrinterAttributes, Target(address), []), []);
        // A printer that sends no printer-name is named by its address, and a missing format list
        // becomes empty.
        var info = new IppPrinterInfo(
            answer.GetValueOrDefault("printer-name")?.FirstOrDefault() ?? address,
            answer.GetValueOrDefault("document-format-supported") ?? []);
        outbox.SetSetting(AddressKey, address);
        outbox.SetSetting(NameKey, info.Name);
        // Formats are stored comma-joined, e.g. application/pdf,image/jpeg, and PrintAsync splits
        // them back with empty entries removed, so an empty list reads back as empty.
        outbox.SetSetting(FormatsKey, string.Join(",", info.Formats));
        return info;
    }

    public void Remove()
    {
        outbox.SetSetting(AddressKey, null);
        outbox.SetSetting(NameKey, null);
        outbox.SetSetting(FormatsKey, null);
    }

    /// <summary>Prints the document; <c>null</c> when it was taken, otherwise the text to show.</summary>
    public async Task<string?> PrintAsync(ReportDocument document, int copies)
    {
        if (Address is not { } address) return Texts.L("Ingen A4-printer sat op");
        // The printer info comes only from the stored settings; the printer is not asked again
        // before printing.
        var printer = new IppPrinterInfo(Name ?? address, (outbox.GetSetting(FormatsKey) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries));
        try
        {
            var target = Target(address);
            // The PDF is sent whole whenever TakesPdf holds or TakesJpeg does not.
            if (printer.TakesPdf || !printer.TakesJpeg)
            {
                await SendAsync(target, Request(PrintJob, target, Job(document.Name, "application/pdf", copies)), document.Pdf);
                return null;
            }
            if (services.GetService<IPdfRasterizer>() is not { } rasterizer)
                return Texts.LF("{0} tager kun billeder, og enheden kan ikke lave dem", printer.Name);
            // Each page goes as its own job with the same name and copies, rendered at 300 dpi; if
            // a later page fails, the pages before it have already been sent and only the error
            // text comes back.
            foreach (var page in await rasterizer.JpegPagesAsync(document.Pdf, 300))
                await SendAsync(target, Request(PrintJob, target, Job(document.Name, "image/jpeg", copies)), page);
            return null;
        }
        catch (Exception error) when (error is not OutOfMemoryException)
        {
            // Network, HTTP and IPP errors, including a malformed address rejected in Target, end
            // up here as text instead of being thrown.
            return Texts.LF("Printeren {0} svarer ikke: {1}", printer.Name, error.Message);
        }
    }

    /// <summary>"host", "host:port" or an ipp:// / http:// address; IPP's own port 631 and path /ipp/print by default.</summary>
    private static Uri Target(string address)
    {
        var uri = new Uri(address.Contains("://") ? address : "ipp://" + address);
        return new UriBuilder(uri)
        {
            Scheme = uri.Scheme is "ipps" or "https" ? "https" : "http",
            Port = uri.IsDefaultPort || uri.Port <= 0 ? 631 : uri.Port,
            Path = uri.AbsolutePath is "/" or "" ? "/ipp/print" : uri.AbsolutePath,
        }.Uri;
    }

    /// <summary>
    /// The entry with an empty name writes only the job-attributes group tag; copies below 1 are
    /// sent as 1, so 0 becomes 1.
    /// </summary>
    private static IEnumerable<(byte Tag, string Name, object Value)> Job(string name, string format, int copies) =>
    [
        (0x42, "job-name", name),
        (0x49, "document-format", format),
        (0x02, "", ""),
        (0x21, "copies", Math.Max(1, copies)),
    ];

    /// <summary>An IPP/1.1 request: the operation attributes every request has, then the given ones.</summary>
    private static byte[] Request(short operation, Uri target, IEnumerable<(byte Tag, string Name, object Value)> attributes)
    {
        // The printer-uri attribute names the target with the IPP scheme again, ipps for HTTPS and
        // ipp otherwise, while the POST itself goes to the HTTP form.
        var printerUri = new UriBuilder(target) { Scheme = target.Scheme == "https" ? "ipps" : "ipp" }.Uri.AbsoluteUri;
        var stream = new MemoryStream();
        // Header: version 1.1, the operation, request id 1, then the operation-attributes group
        // tag 0x01, which the charset and language attributes lead.
        stream.Write([1, 1]);
        Short(stream, operation);
        Span<byte> id = stackalloc byte[4];
        BinaryPrimitives.WriteInt32BigEndian(id, 1);
        stream.Write(id);
        stream.WriteByte(0x01);
        (byte, string, object)[] common =
        [
            (0x47, "attributes-charset", "utf-8"),
            (0x48, "attributes-natural-language", "da"),
            (0x45, "printer-uri", printerUri),
            (0x42, "requesting-user-name", "Sapera Go"),
        ];
        foreach (var (tag, name, value) in common.Concat(attributes))
        {
            // A bare group tag (name "") starts the job attributes.
            if (name.Length == 0) { stream.WriteByte(tag); continue; }
            stream.WriteByte(tag);
            Text(stream, name);
            // An int is written with a four-byte length and its big-endian value; any other value
            // is cast to string and written as UTF-8 text.
            if (value is int number)
            {
                Short(stream, 4);
                Span<byte> bytes = stackalloc byte[4];
                BinaryPrimitives.WriteInt32BigEndian(bytes, number);
                stream.Write(bytes);
            }
            else Text(stream, (string)value);
        }
        // End-of-attributes tag; SendAsync appends the document bytes right after it.
        stream.WriteByte(0x03);
        return stream.ToArray();
    }

    /// <summary>Posts the request with its document; returns the answer's attributes by name, throws on an IPP error.</summary>
    private static async Task<Dictionary<string, List<string>>> SendAsync(Uri target, byte[] request, byte[] document)
    {
        using var content = new ByteArrayContent([.. request, .. document]);
        content.Headers.ContentType = new MediaTypeHeaderValue("application/ipp");
        using var response = await Http.PostAsync(target, content);
        response.EnsureSuccessStatusCode();
        var answer = await response.Content.ReadAsByteArrayAsync();
        // The first eight bytes are version, status and request id; the status sits at offset 2,
        // and codes from 0x0100 up are errors, so 0x0001 still counts as success.
        if (answer.Length < 8) throw new InvalidDataException("IPP");
        var status = BinaryPrimitives.ReadInt16BigEndian(answer.AsSpan(2));
        if (status >= 0x0100) throw new InvalidOperationException($"IPP 0x{status:x4}");

        var attributes = new Dictionary<string, List<string>>();
        List<string>? current = null;
        // Parsing walks tag, name length, name, value length and value until the end tag.
        for (var at = 8; at < answer.Length;)
        {
            var tag = answer[at++];
            if (tag == 0x03) break;
            // Tags below 0x10 are group delimiters with no name or value, so only the tag byte is
            // consumed.
            if (tag < 0x10) continue;
            var nameLength = BinaryPrimitives.ReadInt16BigEndian(answer.AsSpan(at));
            var name = Encoding.UTF8.GetString(answer, at + 2, nameLength);
            at += 2 + nameLength;
            var valueLength = BinaryPrimitives.ReadInt16BigEndian(answer.AsSpan(at));
            var value = Encoding.UTF8.GetString(answer, at + 2, valueLength);
            at += 2 + valueLength;
            // An empty name adds another value to the attribute before it.
            if (name.Length > 0) attributes[name] = current = [];
            // Only values with tags 0x40 to 0x4F are kept; an attribute with any other value tag
            // appears with an empty list.
            if (tag is >= 0x40 and < 0x50) current?.Add(value);
        }
        return attributes;
    }

    private static void Short(Stream stream, short value)
    {
        Span<byte> bytes = stackalloc byte[2];
        BinaryPrimitives.WriteInt16BigEndian(bytes, value);
        stream.Write(bytes);
    }

    private static void Text(Stream stream, string value)
    {
        var bytes = Encoding.UTF8.GetBytes(value);
        // The byte length is cast to the two-byte length field that precedes the text.
        Short(stream, (short)bytes.Length);
        stream.Write(bytes);
    }
}
