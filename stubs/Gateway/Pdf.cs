// Helper of the stand-ins for the Qualara server's reports (Reports.cs) and Power BI's export (stubs/CloudServices, which
// includes this file): a plain one-page PDF of text lines, the report renderers not being rebuilt.
using System.Text;

namespace Qualara.Stubs;

internal static class Pdf
{
    /// <summary>One A4 page of Helvetica text lines.</summary>
    public static byte[] Page(IEnumerable<string> lines)
    {
        var text = string.Concat(lines.Select((line, i) =>
            $"BT /F1 {(i == 0 ? 16 : 10)} Tf 50 {790 - 18 * i} Td ({line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")}) Tj ET\n"));
        string[] objects =
        [
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            $"<< /Length {text.Length} >>\nstream\n{text}endstream",
        ];
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        foreach (var (body, number) in objects.Select((body, i) => (body, i + 1)))
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{number} 0 obj\n{body}\nendobj\n");
        }
        var xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets) pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString()); // one byte a character, so the offsets count bytes
    }
}
