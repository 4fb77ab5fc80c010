// Stand-in for OneDrive's share downloads (setting OneDriveApiUrl: GET /v1.0/shares/u!{base64url of the link}/root/content,
// answered with the data file's file for that link) and for a SharePoint site's REST calls that the SyncTool's upload
// makes (web title, add folder, add file; a site is any path under /sharepoint, its title from the data file, its
// files written under the files folder).
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Qualara.Stubs.CloudServices;

internal static class FileRoutes
{
    public static void Map(WebApplication app, JsonObject data, string files)
    {
        app.MapGet("/onedrive/v1.0/shares/{share}/root/content", (string share) =>
        {
            var encoded = share.TrimStart('u', '!').Replace('_', '/').Replace('-', '+');
            var link = Encoding.UTF8.GetString(Convert.FromBase64String(encoded.PadRight((encoded.Length + 3) / 4 * 4, '=')));
            return data["oneDrive"]?[link] is { } file
                ? Results.File(Encoding.UTF8.GetBytes(file["text"]!.ToString()), "application/octet-stream", file["name"]!.ToString())
                : CloudServicesApp.Error(404, "itemNotFound", $"No shared item for '{link}'");
        });

        app.MapMethods("/sharepoint/{**path}", ["GET", "POST"], async (HttpRequest request) =>
        {
            var match = Regex.Match(Uri.UnescapeDataString(request.Path.Value!), @"^/sharepoint/(?<site>.+?)/_api/web/(?<call>.*)$");
            var site = match.Groups["site"].Value;
            var call = match.Groups["call"].Value;
            if (!match.Success || data["sharePoint"]?[site] is not { } title)
                return CloudServicesApp.Error(404, "-2147024894, System.IO.FileNotFoundException", $"No site '{site}'");
            if (call == "title")
                return Results.Json(new { value = title.ToString() });
            if (Regex.Match(call, @"^folders/add\('(.*)'\)$") is { Success: true } folder)
            {
                Directory.CreateDirectory(Path.Combine(files, site, folder.Groups[1].Value.Trim('/')));
                return Results.Ok();
            }
            if (Regex.Match(call, @"^GetFolderByServerRelativeUrl\('(.*)'\)/Files/add\(url='(.*)',overwrite=(true|false)\)$") is { Success: true } add)
            {
                var target = Path.Combine(files, site, add.Groups[1].Value.Trim('/'), add.Groups[2].Value);
                if (add.Groups[3].Value == "false" && File.Exists(target))
                    return CloudServicesApp.Error(400, "-2130575257, Microsoft.SharePoint.SPException", $"A file with the name {add.Groups[2].Value} already exists.");
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                await using (var file = File.Create(target))
                    await request.Body.CopyToAsync(file);
                return Results.Ok();
            }
            return CloudServicesApp.Error(404, "NotFound", call);
        });
    }
}
