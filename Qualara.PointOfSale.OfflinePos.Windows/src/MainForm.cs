using System.Collections;
using System.ComponentModel;
using System.IO;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.AspNetCore.Components.WebView.WindowsForms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Web.WebView2.Core;

namespace Qualara.PointOfSale.OfflinePos.Windows;

/// <summary>
/// Hosts the Blazor WebView. Supports keeping the window pinned on top of the task bar.
/// </summary>
internal sealed class MainForm : Form
{
    private bool _kiosk;

    /// <summary>
    /// True while the window covers the screen and stays over the taskbar: the store's cabinet. False is a
    /// resizable window, the way a desktop might want it (<c>F11</c> toggles it).
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsKiosk { get => _kiosk; set => SetKiosk(value); }

    /// <summary>
    /// A window showing <paramref name="rootComponent"/> with the services of any <see cref="IServiceProvider"/>:
    /// the sales app's, the setup's or the mobile app's.
    /// </summary>
    public MainForm(IServiceProvider services, bool kiosk, string title, Type rootComponent,
        IDictionary<string, object?>? parameters = null)
    {
        Text = title;
        // The window takes the executable's own icon.
        Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        MinimumSize = new Size(1024, 700);
        KeyPreview = true;
        // Applied before the WebView is added, so the first layout is already full-screen or
        // sizable.
        SetKiosk(kiosk);

        var webView = new BlazorWebView
        {
            Dock = DockStyle.Fill,
#pragma warning disable CA1416 // the project targets Windows
            HostPage = Path.Combine("wwwroot", "index.html"),
#pragma warning restore CA1416
            Services = services,
        };

        webView.BlazorWebViewInitializing += (_, e) =>
        {
            // Danish dates and day names in the web UI.
            e.EnvironmentOptions = new CoreWebView2EnvironmentOptions { Language = "da-DK" };
        };

        webView.BlazorWebViewInitialized += (_, e) =>
        {
            // Stops the browser's own shortcuts (reload, find, print) inside the POS.
            e.WebView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
        };

        webView.RootComponents.Add(new RootComponent("#app", rootComponent, parameters));
        Controls.Add(webView);

        // The WebView2 control eats key presses while it has focus; pick F11 up from both for a chance.
        webView.WebView.KeyDown += (_, e) => ToggleOnF11(e);
        KeyDown += (_, e) => ToggleOnF11(e);
    }

    private void SetKiosk(bool kiosk)
    {
        _kiosk = kiosk;
        // A maximized window keeps its old bounds when the border style changes; returning to
        // Normal first and maximizing again makes it fill the screen without the frame.
        WindowState = FormWindowState.Normal;                       // from maximized, before changing style
        FormBorderStyle = kiosk ? FormBorderStyle.None : FormBorderStyle.Sizable;
        // Topmost is what keeps a kiosk window over the taskbar.
        TopMost = kiosk;
        WindowState = FormWindowState.Maximized;
    }

    private void ToggleOnF11(KeyEventArgs e)
    {
        if (e.KeyCode != Keys.F11) return;

        e.Handled = true;
        SetKiosk(!_kiosk);
    }
}
