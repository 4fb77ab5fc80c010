// Stand-in for the Power BI REST API (setting PowerBiApiUrl): the workspace, import, dataset, refresh, report page and
// export calls of the SyncTool's Power BI actions, on workspaces kept in memory (starting from the data file). An
// import's report pages are read from the uploaded .pbix (Report/definition/pages/*/page.json); an exported PDF is one
// plain page naming the report and the pages asked for (another format: a text of the same). The DAX engine is not
// rebuilt: executeQueries answers each query with a result table without rows.
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Qualara.Stubs.CloudServices;

internal static class PowerBiRoutes
{
    public static void Map(WebApplication app, JsonObject data)
    {
        var groups = data["powerBi"]!["groups"]!.AsArray();
        JsonObject? Find(JsonNode? list, string id) => list?.AsArray().OfType<JsonObject>().FirstOrDefault(it => it["id"]!.ToString() == id);
        JsonArray List(JsonObject owner, string name) => owner[name] as JsonArray ?? (JsonArray)(owner[name] = new JsonArray());
        IResult Value(IEnumerable<JsonNode?> items) => Results.Json(new JsonObject { ["value"] = new JsonArray(items.Select(it => it?.DeepClone()).ToArray()) });
        IResult NotFound(string what) => CloudServicesApp.Error(404, "ItemNotFound", $"{what} not found");

        app.MapGet("/powerbi/v1.0/myorg/groups", (HttpRequest request) =>
        {
            // Only a filter of the form name eq '...' is read, with doubled quotes undone and
            // names compared ignoring case; any other $filter, or none, lists every workspace,
            // where the service would apply the filter.
            var name = Regex.Match(request.Query["$filter"].ToString(), "name eq '(.*)'").Groups[1].Value.Replace("''", "'");
            return Value(groups.Where(it => name.Length == 0 || string.Equals(it!["name"]!.ToString(), name, StringComparison.OrdinalIgnoreCase)));
        });
        app.MapPost("/powerbi/v1.0/myorg/groups", (JsonObject body) =>
        {
            var group = new JsonObject { ["id"] = Guid.NewGuid().ToString(), ["name"] = body["name"]?.DeepClone() };
            groups.Add(group);
            return Results.Json(group);
        });
        app.MapMethods("/powerbi/v1.0/myorg/groups/{groupId}/{**path}", ["GET", "POST", "PATCH"], async (string groupId, string path, HttpRequest request) =>
        {
            if (Find(groups, groupId) is not { } group)
                return NotFound($"Workspace {groupId}");
            var parts = path.Split('/');
            var body = request.HasJsonContentType() ? (await JsonNode.ParseAsync(request.Body))!.AsObject() : null;
            switch (request.Method, parts)
            {
                case ("POST", ["users"]):
                    List(group, "users").Add(body);
                    return Results.Ok();
                case ("POST", ["AssignToCapacity"]):
                    group["capacityId"] = body!["capacityId"]!.DeepClone();
                    group["isOnDedicatedCapacity"] = true;
                    return Results.Ok();
                case ("POST", ["imports"]):
                    return Results.Json(Import(group, request.Query["datasetDisplayName"].ToString(), (await request.ReadFormAsync()).Files[0].OpenReadStream()));
                case ("GET", ["imports", var importId]):
                    return Find(group["imports"], importId) is { } import ? Results.Json(import) : NotFound($"Import {importId}");
                case ("GET", ["datasets"]):
                    return Value(List(group, "datasets"));
                case ("GET", ["reports"]):
                    return Value(List(group, "reports"));
            }
            if (parts is ["datasets", var datasetId, ..])
            {
                if (Find(group["datasets"], datasetId) is not { } dataset)
                    return NotFound($"Dataset {datasetId}");
                switch (request.Method, parts[2..])
                {
                    case ("GET", []):
                        return Results.Json(dataset);
                    case ("POST", ["Default.TakeOver"]):
                        // The caller becomes configuredBy by decoding this host's own bearer
                        // token, the Base64 of tenant|client|scope that AzureRoutes issues, so
                        // element 1 is the client id; a token not in that shape fails here.
                        dataset["configuredBy"] = Encoding.UTF8.GetString(Convert.FromBase64String(request.Headers.Authorization.ToString()["Bearer ".Length..])).Split('|')[1];
                        return Results.Ok();
                    case ("POST", ["Default.UpdateParameters"]):
                        // Each update detail is appended rather than replacing the parameter of
                        // that name as Power BI does, so setting one parameter twice leaves two
                        // entries.
                        foreach (var detail in body!["updateDetails"]!.AsArray())
                            List(dataset, "parameters").Add(detail!.DeepClone());
                        return Results.Ok();
                    case ("GET", ["datasources"]):
                        return Value(List(dataset, "datasources"));
                    case ("PATCH", ["refreshSchedule"]):
                        dataset["refreshSchedule"] = body!["value"]!.DeepClone();
                        return Results.Ok();
                    case ("POST", ["refreshes"]):
                        var now = DateTime.UtcNow.ToString("O");
                        // The refresh is recorded as already Completed with equal start and end
                        // times, newest first, whereas the service runs it in the background and
                        // reports it in progress first.
                        List(dataset, "refreshes").Insert(0, new JsonObject { ["requestId"] = Guid.NewGuid().ToString(), ["refreshType"] = body?["type"]?.ToString() ?? "ViaApi", ["startTime"] = now, ["endTime"] = now, ["status"] = "Completed" });
                        return Results.Accepted();
                    case ("GET", ["refreshes"]):
                        return Value(List(dataset, "refreshes").Take(int.TryParse(request.Query["$top"], out var top) ? top : int.MaxValue));
                    case ("POST", ["executeQueries"]):
                        return Results.Json(new { results = body!["queries"]!.AsArray().Select(_ => new { tables = new[] { new { rows = Array.Empty<object>() } } }) });
                }
            }
            if (parts is ["reports", var reportId, ..])
            {
                if (Find(group["reports"], reportId) is not { } report)
                    return NotFound($"Report {reportId}");
                switch (request.Method, parts[2..])
                {
                    case ("GET", ["pages"]):
                        return Value(List(report, "pages"));
                    case ("POST", ["ExportTo"]):
                        var format = body!["format"]!.ToString();
                        var export = new JsonObject { ["id"] = Guid.NewGuid().ToString("N"), ["status"] = "Succeeded", ["percentComplete"] = 100, ["reportName"] = report["name"]!.DeepClone(), ["resourceFileExtension"] = "." + format.ToLowerInvariant(), ["request"] = body };
                        List(report, "exports").Add(export);
                        return Results.Json(export);
                    case ("GET", ["exports", var exportId]):
                        return Find(report["exports"], exportId) is { } found ? Results.Json(found) : NotFound($"Export {exportId}");
                    case ("GET", ["exports", var exportId, "file"]):
                        if (Find(report["exports"], exportId)?["request"] is not { } asked)
                            return NotFound($"Export {exportId}");
                        var pages = asked["powerBIReportConfiguration"]?["pages"]?.AsArray().Select(it => it!["pageName"]!.ToString()) ?? [];
                        if (asked["format"]!.ToString() == "PDF")
                            return Results.File(Pdf.Page([report["name"]!.ToString(), "", $"Pages: {string.Join(", ", pages)}"]), "application/pdf");
                        return Results.Text($"{report["name"]} ({asked["format"]}): pages {string.Join(", ", pages)}\n", "application/octet-stream");
                }
            }
            return NotFound(request.Method + " " + path);
        });

        // CreateOrOverwrite: the dataset and report of that name are replaced; the import has succeeded at once.
        JsonObject Import(JsonObject group, string name, Stream pbix)
        {
            var datasets = List(group, "datasets");
            var reports = List(group, "reports");
            var datasetId = datasets.FirstOrDefault(it => it!["name"]!.ToString() == name)?["id"]!.ToString() ?? Guid.NewGuid().ToString();
            var reportId = reports.FirstOrDefault(it => it!["name"]!.ToString() == name)?["id"]!.ToString() ?? Guid.NewGuid().ToString();
            datasets.Remove(Find(datasets, datasetId));
            reports.Remove(Find(reports, reportId));
            using var zip = new ZipArchive(pbix);
            var pages = zip.Entries.Where(it => it.FullName.StartsWith("Report/definition/pages/") && it.Name == "page.json")
                .Select(it => JsonNode.Parse(it.Open())!.AsObject()).Select((page, order) => (JsonNode)new JsonObject { ["name"] = page["name"]?.DeepClone(), ["displayName"] = page["displayName"]?.DeepClone(), ["order"] = order });
            datasets.Add(new JsonObject { ["id"] = datasetId, ["name"] = name, ["isRefreshable"] = true });
            reports.Add(new JsonObject { ["id"] = reportId, ["name"] = name, ["datasetId"] = datasetId, ["pages"] = new JsonArray(pages.ToArray()) });
            var import = new JsonObject { ["id"] = Guid.NewGuid().ToString(), ["name"] = name, ["importState"] = "Succeeded", ["datasets"] = new JsonArray(new JsonObject { ["id"] = datasetId, ["name"] = name }) };
            List(group, "imports").Add(import);
            return import;
        }
    }
}
