// Stand-in for the EBikeConnect API (the dealer portal that EBikeConnectHttpClient calls), on loopback: the OAuth2
// refresh-token grant POST {Oauth2Endpoint}/{version}/token and POST {ApiEndpoint}/{version}/{method} for the methods the
// SyncTool calls (ZAPI_PRODUCT_OVERVIEW, ZAPI_PRODUCT_AVAILABILITY, ZAPI_SELL_OUT, ZAPI_PARTNER_STOCK). Clients, dealers
// (company code + customer number) and products come from the data file; sell-outs and partner stock sent are kept and
// listed by GET /received/{method}. Settings (--EBikeConnect:Name=value): Url (default http://127.0.0.1:5310), Data
// (default ebikeconnect-data.json beside the program).
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.WebApis;

public static class EBikeConnectApp
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var settings = builder.Configuration.GetSection("EBikeConnect");
        builder.WebHost.UseUrls(settings["Url"] ?? "http://127.0.0.1:5310");
        var data = JsonNode.Parse(File.ReadAllText(Path.GetFullPath(settings["Data"] ?? "ebikeconnect-data.json", AppContext.BaseDirectory)))!;
        var tokens = new ConcurrentDictionary<string, bool>();
        var received = new ConcurrentDictionary<string, ConcurrentQueue<JsonNode>>();

        var app = builder.Build();
        app.MapPost("/{**prefix}", async (HttpContext http, string prefix) =>
        {
            var method = prefix.Split('/').Last();
            if (method == "token")
            {
                var form = await http.Request.ReadFormAsync();
                var client = data["clients"]!.AsArray().FirstOrDefault(it => (string?)it!["clientId"] == form["client_id"]
                    && (string?)it!["clientSecret"] == form["client_secret"] && (string?)it!["refreshToken"] == form["refresh_token"]);
                if (form["grant_type"] != "refresh_token" || client == null)
                    return Results.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "The refresh token, client id or client secret is not valid." }, statusCode: 400);
                var token = Guid.NewGuid().ToString("N");
                // Every access token issued here stays valid until the process ends, although the
                // reply says expires_in 3600; an OAuth2 server rejects a token once that lifetime
                // has passed, so expiry and renewal in a client are never exercised against this
                // stub.
                tokens[token] = true;
                return Results.Json(new JsonObject { ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = 3600 });
            }

            if (!tokens.ContainsKey(http.Request.Headers.Authorization.ToString().Replace("Bearer ", "")))
                return Error(401, "Unauthorized", "The access token is not valid.", "Authorization");
            var body = (await JsonNode.ParseAsync(http.Request.Body))!.AsObject();
            var (companyCode, customerNumber) = ((string?)body["bukrs"], (string?)body["kunnr"]);
            if (!data["dealers"]!.AsArray().Any(it => (string?)it!["companyCode"] == companyCode && (customerNumber == null || (string?)it!["customerNumber"] == customerNumber)))
                return Error(403, "Forbidden", $"Customer {customerNumber} is not authorized for company code {companyCode}.", "kunnr");

            var products = data["products"]!.AsArray().Select(it => it!).ToList();
            var asked = (body["productIn"] ?? body["product"])?.AsArray().Select(it => (string?)it!["productNumber"]).ToHashSet();
            switch (method)
            {
                case "ZAPI_PRODUCT_OVERVIEW":
                    var selected = products.Where(it => asked == null || asked.Contains((string?)it["generic"]!["productNumber"])).ToList();
                    var limit = int.TryParse(http.Request.Query["limit"], out var l) ? l : 100;
                    var offset = int.TryParse(http.Request.Query["offset"], out var o) ? o : 0;
                    return Success(new JsonObject
                    {
                        ["paginationOut"] = new JsonObject { ["pageNumber"] = offset / limit, ["pageSize"] = limit, ["hasMore"] = offset + limit < selected.Count },
                        ["product"] = new JsonArray(selected.Skip(offset).Take(limit).Select(it => it.DeepClone()).ToArray()),
                    });
                case "ZAPI_PRODUCT_AVAILABILITY":
                    return Success(new JsonObject
                    {
                        ["stock"] = new JsonArray(products.Where(it => asked?.Contains((string?)it["generic"]!["productNumber"]) == true).Select(it => (JsonNode)new JsonObject
                        {
                            ["productNumber"] = it["generic"]!["productNumber"]!.DeepClone(),
                            ["stock"] = ((bool?)it["availability"]?["stock"] ?? false) ? "true" : "false",
                            ["expectedAvailabilityDate"] = it["availability"]?["expectedAvailabilityDate"]?.DeepClone(),
                        }).ToArray()),
                        ["rates"] = new JsonObject { ["apiFunction"] = method, ["limited"] = "False" },
                    });
                case "ZAPI_SELL_OUT" or "ZAPI_PARTNER_STOCK":
                    received.GetOrAdd(method, _ => new()).Enqueue(body);
                    app.Logger.LogInformation("EBikeConnect: {Method} received for {Company}/{Customer}", method, companyCode, customerNumber);
                    return Success(null);
                default:
                    return Error(404, "Not Found", $"Unknown function {method}.", "path");
            }
        });
        app.MapGet("/received/{method}", (string method) => Results.Json(received.GetValueOrDefault(method)?.ToArray() ?? []));
        return app;
    }

    private static IResult Success(JsonObject? response) =>
        Results.Json(new JsonObject { ["status"] = new JsonObject { ["success"] = true }, ["response"] = response });

    private static IResult Error(int code, string name, string message, string location) => Results.Json(new JsonObject
    {
        ["status"] = new JsonObject { ["success"] = false },
        ["errors"] = new JsonArray(new JsonObject { ["level"] = "error", ["name"] = name, ["code"] = code, ["id"] = $"E{code}", ["message"] = message, ["location"] = location }),
    }, statusCode: code);
}
