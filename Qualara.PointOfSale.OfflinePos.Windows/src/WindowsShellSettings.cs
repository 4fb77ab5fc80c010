using Qualara.PointOfSale.OfflinePos.App.Sales;

namespace Qualara.PointOfSale.OfflinePos.Windows;

/// <summary>
/// The <see cref="IShellSettings"/> of the shell window. Kiosk is full-screen <i>and</i> topmost, over the
/// taskbar; <c>F11</c> toggles it.
/// </summary>
internal sealed class WindowsShellSettings : IShellSettings
{
    /// <summary>
    /// The window the settings act on. Set once it exists, before the app runs (<c>Program.Main</c>).
    /// </summary>
    public MainForm? Form { get; set; }

    public bool SupportsKiosk => true;

    public bool IsKiosk
    {
        // False until Form is set.
        get => Form?.IsKiosk ?? false;
        set
        {
            // Invoke marshals to the UI thread because the UI may set this from elsewhere; before
            // Form exists the setting is dropped.
            if (Form is { } form)
                form.Invoke(() => form.IsKiosk = value);
        }
    }

    public Uri? SyncServer
    {
        // This shell has no sync server setting; writes are ignored.
        get => null;
        set { }
    }
}
