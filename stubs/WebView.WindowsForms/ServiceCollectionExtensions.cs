// Stand-in for AddWindowsFormsBlazorWebView of the Microsoft.AspNetCore.Components.WebView.WindowsForms package
// (not served): the services a BlazorWebView needs.
namespace Microsoft.Extensions.DependencyInjection;

public static class BlazorWebViewServiceCollectionExtensions
{
    public static IServiceCollection AddWindowsFormsBlazorWebView(this IServiceCollection services) =>
        services.AddBlazorWebView();
}
