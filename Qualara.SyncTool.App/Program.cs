using System;
using System.Globalization;
using System.Text;
using Avalonia;
using Velopack;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>
/// Start of the SyncTool desktop program: Velopack first (it may install or update and exit), the code pages of the
/// Excel and CSV sources, the culture saved by the language combo, then the main window.
/// </summary>
public static class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        VelopackApp.Build().Run();
        // Only an installed build looks for a newer version (SYNCTOOL_UPDATE_URL, empty to switch it off).
        VelopackUpdater.CheckAndApply();
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var culture = UiSettings.LoadCulture();
        if (culture != null)
        {
            Localizer.Instance.SetCulture(CultureInfo.GetCultureInfo(culture));
        }

        BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
    }

    public static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<App>().UsePlatformDetect().WithInterFont().LogToTrace();
}
