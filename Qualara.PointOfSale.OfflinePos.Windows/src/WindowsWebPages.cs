using Qualara.PointOfSale.OfflinePos.App.Online;
using Microsoft.Web.WebView2.WinForms;
using System.Windows.Forms;

namespace Qualara.PointOfSale.OfflinePos.Windows;

/// <summary>
/// Online's approval page on Windows, in a WebView2 window.
///
/// The Authorization cookie is put in before navigating, for the page's host with Path "/",
/// and marked Secure when the page is served over https.
/// </summary>
internal sealed class WindowsWebPages : IWebPages
{
    public bool IsAvailable => true;

    public async Task OpenAsync(string title, Uri address, string authorizationToken)
    {
        var form = new Form { Text = title, Size = new System.Drawing.Size(1280, 860), StartPosition = FormStartPosition.CenterScreen };
        var view = new WebView2 { Dock = DockStyle.Fill };
        form.Controls.Add(view);
        // The form disposes itself, and its WebView2 with it, once the user closes it.
        form.FormClosed += (_, _) => form.Dispose();
        form.Show();

        await view.EnsureCoreWebView2Async();
        // The cookie is set only after the core is ready and before navigating, so the very first
        // request already carries the token.
        var cookie = view.CoreWebView2.CookieManager.CreateCookie("Authorization", authorizationToken, address.Host, "/");
        // Over plain http the cookie is not Secure; otherwise the browser would not send it.
        cookie.IsSecure = address.Scheme == Uri.UriSchemeHttps;
        view.CoreWebView2.CookieManager.AddOrUpdateCookie(cookie);
        view.CoreWebView2.Navigate(address.ToString());
    }
}
