// Stand-in for the Qualara server's reports (not in this repo; its report renderer is not rebuilt). The reports are
// those the data file keeps under "reports/report" (each with its tags, a tag with its parent). getReportsByTagName
// lists those with the tag or with a tag under it; getGeneratedReport answers with a plain one-page PDF made from the
// request: the report's name and the parameters it was given.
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
                await Results.File(Pdf.Page([name, "", .. lines]), "application/pdf", name + ".pdf").ExecuteAsync(http);
            }
            else await next(http);
        });
    }
}
