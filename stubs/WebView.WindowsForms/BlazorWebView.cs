// Stand-in for BlazorWebView and RootComponent of the
// Microsoft.AspNetCore.Components.WebView.WindowsForms package (not served): only the members the Windows
// shell calls. A WinForms control that shows Blazor root components in a WebView2 through the served
// WebViewManager, the way the package does.
using System.ComponentModel;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.FileProviders;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace Microsoft.AspNetCore.Components.WebView.WindowsForms;

public sealed class RootComponent(string selector, Type componentType, IDictionary<string, object?>? parameters)
{
    public string Selector { get; } = selector;

    public Type ComponentType { get; } = componentType;

    public IDictionary<string, object?>? Parameters { get; } = parameters;
}

public class BlazorWebView : ContainerControl
{
    // The origin the package serves the app from.
    static readonly Uri AppOrigin = new("https://0.0.0.1/");

    WebViewManager? _manager;

    public BlazorWebView()
    {
        WebView = new WebView2 { Dock = DockStyle.Fill };
        Controls.Add(WebView);
    }

    [Browsable(false)]
    public WebView2 WebView { get; }

    /// <summary>The host page, relative to the application's folder.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string? HostPage { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IServiceProvider Services { get; set; } = null!;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<RootComponent> RootComponents { get; } = [];

    public event EventHandler<BlazorWebViewInitializingEventArgs>? BlazorWebViewInitializing;

    public event EventHandler<BlazorWebViewInitializedEventArgs>? BlazorWebViewInitialized;

    protected override void OnCreateControl()
    {
        base.OnCreateControl();
        _ = StartAsync();
    }

    async Task StartAsync()
    {
        var hostPage = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, HostPage!));
        var contentRoot = Path.GetDirectoryName(hostPage)!;

        var initializing = new BlazorWebViewInitializingEventArgs();
        BlazorWebViewInitializing?.Invoke(this, initializing);
        var environment = await CoreWebView2Environment.CreateAsync(
            initializing.BrowserExecutableFolder, initializing.UserDataFolder, initializing.EnvironmentOptions);
        await WebView.EnsureCoreWebView2Async(environment);

        var core = WebView.CoreWebView2;
        // A build run from source has no wwwroot beside it: the static web assets manifest serves it then.
        var manager = new Manager(this, Services,
            Directory.Exists(contentRoot) ? new PhysicalFileProvider(contentRoot) : new NullFileProvider(),
            Path.GetRelativePath(contentRoot, hostPage));
        _manager = manager;

        core.AddWebResourceRequestedFilter($"{AppOrigin}*", CoreWebView2WebResourceContext.All);
        core.WebResourceRequested += (_, e) => manager.Serve(environment, e);
        // blazor.webview.js talks through window.external.
        await core.AddScriptToExecuteOnDocumentCreatedAsync("""
            window.external = {
                sendMessage: message => window.chrome.webview.postMessage(message),
                receiveMessage: callback => window.chrome.webview.addEventListener('message', e => callback(e.data))
            };
            """);
        core.WebMessageReceived += (_, e) => manager.Receive(new Uri(e.Source), e.TryGetWebMessageAsString());

        BlazorWebViewInitialized?.Invoke(this, new BlazorWebViewInitializedEventArgs { WebView = WebView });

        foreach (var root in RootComponents)
            await manager.AddRootComponentAsync(root.ComponentType, root.Selector,
                ParameterView.FromDictionary(root.Parameters ?? new Dictionary<string, object?>()));
        manager.Navigate("/");
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && _manager is { } manager)
        {
            _manager = null;
            manager.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
        base.Dispose(disposing);
    }

    /// <summary>Blazor's side runs on its own dispatcher; what touches the WebView2 goes to the UI thread.</summary>
    sealed class Manager(BlazorWebView owner, IServiceProvider services, IFileProvider files, string hostPage)
        : WebViewManager(services, Dispatcher.CreateDefault(), AppOrigin, files, new JSComponentConfigurationStore(), hostPage)
    {
        public void Receive(Uri source, string message) => MessageReceived(source, message);

        public void Serve(CoreWebView2Environment environment, CoreWebView2WebResourceRequestedEventArgs e)
        {
            // Unknown paths of a page fall back to the host page, so deep links reach the router.
            var document = e.ResourceContext is CoreWebView2WebResourceContext.Document or CoreWebView2WebResourceContext.Other;
            if (TryGetResponseContent(e.Request.Uri, document, out var status, out var message, out var content, out var headers))
                e.Response = environment.CreateWebResourceResponse(content, status, message,
                    string.Join(Environment.NewLine, headers.Select(it => $"{it.Key}: {it.Value}")));
        }

        protected override void NavigateCore(Uri absoluteUri) =>
            owner.BeginInvoke(() => owner.WebView.CoreWebView2.Navigate(absoluteUri.ToString()));

        protected override void SendMessage(string message) =>
            owner.BeginInvoke(() => owner.WebView.CoreWebView2.PostWebMessageAsString(message));
    }
}
