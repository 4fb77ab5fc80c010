// Stand-in for the WebView2 event arguments of the Microsoft.AspNetCore.Components.WebView.WindowsForms package
// (not served): the options MainForm sets before the WebView2 starts, and the control it tunes after.
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace Microsoft.AspNetCore.Components.WebView;

public sealed class BlazorWebViewInitializingEventArgs : EventArgs
{
    public string? BrowserExecutableFolder { get; set; }

    public string? UserDataFolder { get; set; }

    public CoreWebView2EnvironmentOptions? EnvironmentOptions { get; set; }
}

public sealed class BlazorWebViewInitializedEventArgs : EventArgs
{
    public WebView2 WebView { get; internal set; } = null!;
}
