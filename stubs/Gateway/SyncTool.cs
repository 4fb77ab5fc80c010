// Stand-in for the Qualara server's SyncTool module (its web front end, not in this repo and not rebuilt), which the
// POS embeds at <gateway>/synctool/?embed=app (the POS app's SyncToolPage): a plain page that says what it stands in for and
// keeps the embedding's handshake (the shared POS library's synctool.js): it asks its parent for the token ({type:'token-request'}) and
// shows whether the token ({type:'token', token}) came. The SyncTool itself runs as its console and desktop programs.
namespace Qualara.Stubs.Gateway;

public static class SyncTool
{
    private const string Page = """
        <!DOCTYPE html>
        <html lang="en"><head><meta charset="utf-8"><title>SyncTool</title>
        <style>body { font-family: sans-serif; margin: 2em; color: #222 } #token { color: #555 }</style></head>
        <body>
        <h1>SyncTool</h1>
        <p>This page stands in for the SyncTool module of the Qualara server, which is not rebuilt here. The SyncTool's
        imports and exports run as its console and desktop programs (Qualara.SyncTool.Console and Qualara.SyncTool.App) against this server.</p>
        <p id="token">Waiting for the app's sign-in…</p>
        <script>
          addEventListener('message', e => {
            if (e.source !== parent || e.data?.type !== 'token') return;
            document.getElementById('token').textContent = e.data.token ? 'Signed in through the app.' : 'The app sent no sign-in.';
          });
          if (parent !== window) parent.postMessage({ type: 'token-request' }, '*');
        </script>
        </body></html>
        """;

    public static void Use(WebApplication app) => app.MapGet("/synctool/", () => Results.Content(Page, "text/html"));
}
