// Stand-in for e-conomic's REST API (what EconomicHttpClient calls for the SyncTool's e-conomic export), on loopback:
// GET {base}/{collection}?skippages=&pagesize= answers the agreement's collection page by page, in e-conomic's shape
// {"collection":[…],"pagination":{…}}. The app secret token (X-AppSecretToken) and the agreements, each with its grant
// token (X-AgreementGrantToken) and its collections by path (accounts, customers, accounting-years/2024/entries, …),
// come from the data file. Settings (--Economic:Name=value): Url (default http://127.0.0.1:5320), Data (default
// economic-data.json beside the program).
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http.Extensions;

namespace Qualara.Stubs.WebApis;

public static class EconomicApp
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var settings = builder.Configuration.GetSection("Economic");
        builder.WebHost.UseUrls(settings["Url"] ?? "http://127.0.0.1:5320");
        var data = JsonNode.Parse(File.ReadAllText(Path.GetFullPath(settings["Data"] ?? "economic-data.json", AppContext.BaseDirectory)))!;

        var app = builder.Build();
        app.MapGet("/{**path}", (HttpContext http, string path, int? skippages, int? pagesize) =>
        {
            var agreement = data["agreements"]!.AsArray().FirstOrDefault(it => (string?)it!["grantToken"] == http.Request.Headers["X-AgreementGrantToken"]);
            if ((string?)data["appSecretToken"] != http.Request.Headers["X-AppSecretToken"] || agreement == null)
                return Error(401, "E04010", "The app secret token or the agreement grant token is not valid.");
            if (agreement["collections"]![path.Trim('/')] is not JsonArray collection)
                return Error(404, "E04040", $"No collection at '{path}'.");
            var (skip, size) = (skippages ?? 0, Math.Min(pagesize ?? 20, 1000));
            app.Logger.LogInformation("e-conomic: {Path} page {Skip} of {Size}", path, skip, size);
            return Results.Json(new JsonObject
            {
                ["collection"] = new JsonArray(collection.Skip(skip * size).Take(size).Select(it => it!.DeepClone()).ToArray()),
                ["pagination"] = new JsonObject { ["maxPageSizeAllowed"] = 1000, ["skipPages"] = skip, ["pageSize"] = size, ["results"] = collection.Count, ["resultsWithoutFilter"] = collection.Count },
                ["self"] = http.Request.GetDisplayUrl(),
            });
        });
        return app;
    }

    private static IResult Error(int status, string code, string message) =>
        Results.Json(new JsonObject { ["message"] = message, ["errorCode"] = code, ["httpStatusCode"] = status }, statusCode: status);
}
