/*
 * Builds a modal page whose layout is a title bar row above a web view that fills the rest, and
 * hands the token to the page through a cookie scoped to the address host.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Qualara.PointOfSale.OfflinePos.Maui;

/// <summary>
/// Fullscreen modal web view: shows the given address under a title bar with a close button,
/// authenticated with the given token as the <c>Authorization</c> cookie.
/// </summary>
internal sealed class WebPage : ContentPage
{
    public WebPage(string title, Uri address, string authorizationToken)
    {
        Title = title;

        var cookies = new System.Net.CookieContainer();
        // The cookie covers every path on that exact host. It is marked Secure only for https
        // addresses, so an http address still receives it.
        cookies.Add(new System.Net.Cookie("Authorization", authorizationToken, path: "/", domain: address.Host)
        { Secure = address.Scheme == Uri.UriSchemeHttps });

        var web = new WebView
        {
            Cookies = cookies,
            Source = new UrlWebViewSource { Url = address.ToString() },
        };
        var close = new Button { Text = "Luk", HorizontalOptions = LayoutOptions.End, Margin = new Thickness(8, 4) };
        // Pops the top modal page, so this page is meant to be shown with PushModalAsync.
        close.Clicked += async (_, _) => await Navigation.PopModalAsync();
        // The Star column gives the title all the spare width; the Auto column fits the close
        // button at the right.
        Grid bar = new()
        {
            BackgroundColor = Color.FromArgb("#2f6da4"),
            Padding = new Thickness(12, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
            },
        };
        bar.Add(new Label { Text = title, TextColor = Colors.White, FontSize = 18, VerticalOptions = LayoutOptions.Center }, 0, 0);
        bar.Add(close, 1, 0);

        var layout = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
            },
        };
        layout.Children.Add(bar);
        layout.Children.Add(web);
        Content = layout;
        // Both children start in row 0. Moving the web view into the Star row 1 puts it below the
        // bar.
        Grid.SetRow(web, 1);
    }
}
