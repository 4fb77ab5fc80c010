namespace Qualara.PointOfSale.OfflinePos.App.SyncTool;

using Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Adressen til sync-værktøjets modul under gatewayen, åbnet indlejret i appen (embed=app), sammen med
/// gatewayens oprindelse og det aktuelle token.
/// </summary>
public sealed class SyncToolLink
{
    private readonly RegisterAccess http;
    private const string Path = "synctool/";
    private const string EmbedQuery = "?embed=app";

    public SyncToolLink(RegisterAccess access) => this.http = access;

    public async Task<SyncToolTarget?> TargetAsync()
    {
        var login = this.http.Session.Login;
        if (login is null || await this.http.Session.CurrentTokenAsync() is not { } token)
        {
            return null;
        }

        // Modulet ligger under synctool/ på gatewayen.
        var page = new Uri(new Uri(login.GatewayUrl.TrimEnd('/') + "/"), Path + EmbedQuery);
        // The origin is passed separately so the embedding page can check messages against the
        // gateway's scheme, host and port.
        return new SyncToolTarget(page, page.GetLeftPart(UriPartial.Authority), token);
    }
}
