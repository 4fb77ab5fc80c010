// Stand-in for AddMauiBlazorWebView of the Microsoft.AspNetCore.Components.WebView.Maui package (not served): the
// services a BlazorWebView needs.
namespace Microsoft.Extensions.DependencyInjection;

public static class BlazorWebViewServiceCollectionExtensions
{
    public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services) =>
        services.AddBlazorWebView();
}
