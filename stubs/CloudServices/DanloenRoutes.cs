// Stand-in for Danløn (setting DanloenUrl): its OpenID Connect sign-in (/auth signs in at once and redirects back with
// a code), its token endpoint (authorization code and refresh token, clients and their refresh tokens from the data
// file) and the GraphQL queries and mutations of the pay-parts sync, on the data file's company, employees, pay-part
// codes and pay parts (kept in memory). The GraphQL answer is chosen by the field the query names; it parses no more.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.CloudServices;

internal static class DanloenRoutes
{
    public static void Map(WebApplication app, JsonObject data)
    {
        var danloen = data["danloen"]!.AsObject();
        var codes = new Dictionary<string, string>();
        var accessTokens = new HashSet<string>();

        app.MapGet("/danloen/auth", (string client_id, string redirect_uri, string state) =>
        {
            var code = Guid.NewGuid().ToString("N");
            codes[code] = client_id;
            return Results.Redirect($"{redirect_uri}?code={code}&state={Uri.EscapeDataString(state)}");
        });
        // A refresh token stays valid; each code grant issues another.
        var refreshTokens = danloen["clients"]!.AsObject().ToDictionary(it => it.Value!["refreshToken"]!.ToString(), it => it.Key);
        app.MapPost("/danloen/token", (HttpRequest request) =>
        {
            var form = request.Form;
            string clientId = form["client_id"].ToString();
            if (danloen["clients"]?[clientId]?["secret"]?.ToString() != form["client_secret"])
                return CloudServicesApp.Error(401, "invalid_client", "Invalid client credentials");
            var refreshToken = form["grant_type"] == "refresh_token" ? form["refresh_token"].ToString() : Guid.NewGuid().ToString("N");
            var granted = form["grant_type"] == "authorization_code"
                ? codes.Remove(form["code"].ToString(), out var codeClient) && codeClient == clientId && refreshTokens.TryAdd(refreshToken, clientId)
                : refreshTokens.GetValueOrDefault(refreshToken) == clientId;
            if (!granted)
                return Results.Json(new { error = "invalid_grant", error_description = "Token is not active" }, statusCode: 400);
            var token = Guid.NewGuid().ToString("N");
            // Access tokens are kept for the life of the process, so each stays accepted after the
            // 300 seconds announced in expires_in, unlike an OAuth server's tokens, which stop
            // working then.
            accessTokens.Add(token);
            return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 300, refresh_token = refreshToken });
        });
        app.MapPost("/danloen/graphql", (HttpRequest request, JsonObject body) =>
        {
            if (!accessTokens.Contains(request.Headers.Authorization.ToString().Replace("Bearer ", "")))
                return Results.Json(new { errors = new[] { new { message = "Unauthorized" } } }, statusCode: 401);
            var query = body["query"]!.ToString();
            var variables = body["variables"]?.AsObject();
            var company = danloen["company"]!;
            var payParts = danloen["payParts"]!.AsArray();
            JsonNode result;
            // Substring tests in this order pick the one answer: payPartsMeta must be tested
            // before payParts, which it contains; and unlike a GraphQL server, the answer carries
            // whole stored objects, not only the fields the query selects.
            if (query.Contains("createPayParts"))
            {
                var created = variables!["payParts"]!.AsArray().Select(it => new JsonObject
                {
                    ["id"] = Guid.NewGuid().ToString("N"), ["code"] = it!["code"]!.DeepClone(), ["units"] = it["units"]?.DeepClone(),
                    ["employee"] = new JsonObject { ["id"] = it["employeeId"]!.DeepClone() },
                }).ToList();
                created.ForEach(it => payParts.Add(it));
                result = new JsonObject { ["createPayParts"] = new JsonObject { ["createdPayParts"] = new JsonArray(created.Select(it => (JsonNode)new JsonObject { ["id"] = it["id"]!.DeepClone() }).ToArray()) } };
            }
            else if (query.Contains("deletePayParts"))
            {
                var ids = variables!["ids"]!.AsArray().Select(it => it!.ToString()).ToHashSet();
                var deleted = payParts.Where(it => ids.Contains(it!["id"]!.ToString())).ToList();
                deleted.ForEach(it => payParts.Remove(it));
                result = new JsonObject { ["deletePayParts"] = new JsonObject { ["deletedIds"] = new JsonArray(deleted.Select(it => it!["id"]!.DeepClone()).ToArray()) } };
            }
            else if (query.Contains("payPartsMeta"))
                result = new JsonObject { ["payPartsMeta"] = new JsonObject { ["payPartsMeta"] = danloen["payPartsMeta"]!.DeepClone() } };
            else if (query.Contains("payParts"))
                result = new JsonObject { ["payParts"] = new JsonObject { ["payParts"] = payParts.DeepClone() } };
            else if (query.Contains("companiesExt"))
                result = new JsonObject { ["companiesExt"] = new JsonObject { ["companies"] = new JsonArray(new JsonObject { ["id"] = company["id"]!.DeepClone(), ["employees"] = new JsonObject { ["employees"] = danloen["employees"]!.DeepClone() } }) } };
            else
                result = new JsonObject { ["currentCompany"] = company.DeepClone() };
            return Results.Json(new JsonObject { ["data"] = result });
        });
    }
}
