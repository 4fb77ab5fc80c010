// Stand-in for the web view of the Windows shell's MainForm (a BlazorWebView with wwwroot/index.html and one root component), which this
// machine lacks: a Blazor Server web app on loopback that shows the same root component, with its parameters, to a browser.
namespace Qualara.Stubs.PosHost;

static class BlazorHost
{
    /// <summary>The web app's builder, on http://127.0.0.1:5200 unless --urls says otherwise; the caller adds the services
    /// of what it shows, as the Windows shell fills a ServiceCollection for each window.</summary>
    public static WebApplicationBuilder Create(string[] args)
    {
        // Named after this program also when another one hosts it (tests), so its static files are found.
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args, ContentRootPath = AppContext.BaseDirectory, ApplicationName = typeof(BlazorHost).Assembly.GetName().Name,
        });
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        if (builder.Configuration["urls"] is null) builder.WebHost.UseUrls("http://127.0.0.1:5200");
        // A window closes at once: the browser's open circuit is not waited for (its page reloads into what comes next).
        builder.Services.Configure<HostOptions>(it => it.ShutdownTimeout = TimeSpan.FromSeconds(1));
        // The App's and Shared's files (_content/…) straight from their projects, in any environment.
        builder.WebHost.UseStaticWebAssets();
        builder.Services.AddRazorComponents().AddInteractiveServerComponents()
            // Pictures and PDFs come back from JavaScript in one message; the web view has no such limit.
            .AddHubOptions(it => it.MaximumReceiveMessageSize = 32 * 1024 * 1024);
        return builder;
    }

    /// <summary>The web app that shows <paramref name="root"/> with <paramref name="parameters"/>, as MainForm does.</summary>
    public static WebApplication Show(WebApplicationBuilder builder, string title, Type root, IDictionary<string, object?>? parameters = null)
    {
        builder.Services.AddSingleton(new HostRoot.Shown(title, root, parameters));
        var app = builder.Build();
        app.UseAntiforgery();
        app.MapStaticAssets();
        app.MapRazorComponents<HostPage>().AddInteractiveServerRenderMode();
        return app;
    }
}
