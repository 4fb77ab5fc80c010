// Stand-in for BlazorWebView and RootComponent of the Microsoft.AspNetCore.Components.WebView.Maui package (not
// served): the view the Mac shell's pages put up, with its host page and root components. Plain net10.0 MAUI
// has no platform web view to show it in; on a Mac the package's handler does that.
namespace Microsoft.AspNetCore.Components.WebView.Maui;

public class RootComponent
{
    public string? Selector { get; set; }

    public Type? ComponentType { get; set; }

    public IDictionary<string, object?>? Parameters { get; set; }
}

public class BlazorWebView : View
{
    public string? HostPage { get; set; }

    public List<RootComponent> RootComponents { get; } = [];
}
