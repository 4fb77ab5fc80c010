// Stand-in for Azure AD's client-credentials token endpoint (the authority of Azure.Identity's ClientSecretCredential,
// setting AzureAuthorityUrl) and for Azure Resource Manager's Fabric capacity calls (setting AzureArmUrl): read a
// capacity, resume it, suspend it.
using System.Text;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.CloudServices;

internal static class AzureRoutes
{
    public static void Map(WebApplication app, JsonObject data)
    {
        // The app's client id and secret must be one of the data file's (else OAuth's error answer); the token names the app and the scope asked for.
        app.MapPost("/{tenant}/oauth2/v2.0/token", (string tenant, HttpRequest request) =>
        {
            var form = request.Form;
            if (data["azureAd"]?["clients"]?[form["client_id"].ToString()]?.GetValue<string>() != form["client_secret"])
                return Results.Json(new { error = "invalid_client", error_description = $"AADSTS7000215: Invalid client secret provided for app '{form["client_id"]}'." }, statusCode: 401);
            var token = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{tenant}|{form["client_id"]}|{form["scope"]}"));
            return Results.Json(new { token_type = "Bearer", expires_in = 3600, ext_expires_in = 3600, access_token = token });
        });

        var capacities = data["capacities"]!.AsObject();
        const string capacity = "/arm/subscriptions/{subscription}/resourceGroups/{group}/providers/Microsoft.Fabric/capacities/{name}";
        app.MapGet(capacity, (string name, HttpRequest request) => capacities[name] is { } state
            ? Results.Json(new { id = request.Path.Value![4..], name, type = "Microsoft.Fabric/capacities", properties = new { state = state.GetValue<string>() } })
            : CloudServicesApp.Error(404, "ResourceNotFound", $"The Resource 'Microsoft.Fabric/capacities/{name}' was not found."));
        app.MapPost(capacity + "/{action}", (string name, string action) =>
        {
            if (capacities[name] == null)
                return CloudServicesApp.Error(404, "ResourceNotFound", $"The Resource 'Microsoft.Fabric/capacities/{name}' was not found.");
            capacities[name] = action == "resume" ? "Active" : "Paused";
            return Results.Accepted();
        });
    }
}
