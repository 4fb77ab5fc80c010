// Stand-in for the cloud services the SyncTool's actions call, each under its own route of one host: Azure AD's token
// endpoint (/{tenant}/oauth2/v2.0/token, served over https since Azure.Identity accepts no other), Azure Resource
// Manager (/arm), Power BI (/powerbi), Danløn (/danloen), OneDrive shares (/onedrive), SharePoint sites (/sharepoint)
// and the Anthropic Messages API (/anthropic). State starts from the data file (--CloudServices:Data) and is kept in
// memory; SharePoint uploads go to a folder (--CloudServices:Files).
using System.Text.Json.Nodes;

namespace Qualara.Stubs.CloudServices;

public static class CloudServicesApp
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (builder.Configuration["urls"] == null)
            builder.WebHost.UseUrls("http://127.0.0.1:5330", "https://localhost:5331");
        var app = builder.Build();
        var data = JsonNode.Parse(File.ReadAllText(app.Configuration["CloudServices:Data"] ?? Path.Combine(AppContext.BaseDirectory, "cloud-data.json")))!.AsObject();
        var files = app.Configuration["CloudServices:Files"] ?? Path.Combine(AppContext.BaseDirectory, "sharepoint");
        AzureRoutes.Map(app, data);
        PowerBiRoutes.Map(app, data);
        DanloenRoutes.Map(app, data);
        FileRoutes.Map(app, data, files);
        ChatRoutes.Map(app);
        return app;
    }

    /// <summary>An error answer in the JSON shape these services use.</summary>
    internal static IResult Error(int status, string code, string message) =>
        Results.Json(new { error = new { code, message } }, statusCode: status);
}
