// Stand-in for the Qualara server's reports (not in this repo; its report renderer is not rebuilt). The reports are
// those the data file keeps under "reports/report" (each with its tags, a tag with its parent). getReportsByTagName
// lists those with the tag or with a tag under it; getGeneratedReport answers with a plain one-page PDF made from the
// request: the report's name and the parameters it was given.
using System.Text;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Reports
{
    private const string Key = "reports/report";

    public static void Use(WebApplication app, Store store, object gate)
    {
        app.Use(async (http, next) =>
        {
            var path = http.Request.Path.Value ?? "";
            if (HttpMethods.IsPost(http.Request.Method) && path.EndsWith("/reports/report/getReportsByTagName"))
            {
                var tag = (string?)Shapes.Get(await JsonNode.ParseAsync(http.Request.Body) as JsonObject ?? [], "systemName");
                JsonArray found;
                lock (gate)
                    found = new JsonArray(store.All(Key).Where(report => (report["tags"] as JsonArray ?? []).OfType<JsonObject>()
                        .Any(it => (string?)it["systemName"] == tag || (string?)it["parent"]?["systemName"] == tag)).Select(it => it.DeepClone()).ToArray());
                await Results.Text(new JsonObject { ["errorOrValue"] = new JsonObject { ["value"] = found } }.ToJsonString(), "application/json").ExecuteAsync(http);
            }
            else if (HttpMethods.IsGet(http.Request.Method) && path.TrimEnd('/').EndsWith("/reports/reportGeneration/getGeneratedReport"))
            {
                JsonObject? report;
                lock (gate) report = store.Find(Key, int.TryParse(http.Request.Query["reportId"], out var id) ? id : 0);
                var name = (string?)report?["displayName"] ?? (string?)report?["systemName"] ?? $"Rapport {http.Request.Query["reportId"]}";
                var lines = http.Request.Query.Where(it => it.Key != "reportId").Select(it => $"{it.Key}: {it.Value}");
                await Results.File(Pdf([name, "", .. lines]), "application/pdf", name + ".pdf").ExecuteAsync(http);
            }
            else await next(http);
        });
    }

    /// <summary>One A4 page of Helvetica text lines.</summary>
    private static byte[] Pdf(IEnumerable<string> lines)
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
