/*
 * Sets WinForms visual styles, GDI text rendering instead of GDI+ and system-aware DPI; it must
 * run before any window is created.
 */
#pragma warning disable CA1050 // WinForms template: global namespace

internal static class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.SetHighDpiMode(HighDpiMode.SystemAware);
    }
}
