using System;
using Foundation;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;

namespace Qualara.PointOfSale.OfflinePos.Maui;

/// <summary>
/// The Apple lifecycle entry point (UIKit + Mac Catalyst). MAUI requires an AppDelegate deriving
/// from MauiUIApplicationDelegate; this one builds the application and writes any startup failure
/// to stderr before rethrowing it.
/// </summary>
[Register("AppDelegate")]
public class AppDelegate : MauiUIApplicationDelegate
{
    protected override MauiApp CreateMauiApp()
    {
        // Logs to stderr and rethrows, so a build failure stays visible in the console and still
        // stops the launch.
        try { return MauiProgram.CreateMauiApp(); }
        catch (Exception ex) { Console.Error.WriteLine($"[start] {ex}"); throw; }
    }
}
