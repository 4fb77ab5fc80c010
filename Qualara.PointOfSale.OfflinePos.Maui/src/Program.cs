using UIKit;
using Velopack;
using Velopack.Locators;

namespace Qualara.PointOfSale.OfflinePos.Maui;

/// <summary>
/// The Apple process entry point. The launch order:
/// <list type="number">
/// <item>Velopack install/uninstall hooks - run only when a Velopack locator is available; the hooks
///       do their work and exit before anything else starts.</item>
/// <item>UIApplication.Main with AppDelegate.</item>
/// </list>
/// </summary>
public static class Program
{
    private static void Main(string[] args)
    {
        // A Velopack-installed app may be launched with updater flags; handle them before MAUI boots.
        IVelopackLocator? locator = VelopackMacUpdater.Locator;
        // Without a locator the hooks are skipped and the app starts normally; updates are then
        // unavailable rather than fatal.
        if (locator is not null)
            VelopackApp.Build().SetLocator(locator).Run();
        // Runs only after the Velopack hooks, which may exit the process for install or uninstall
        // flags.
        UIApplication.Main(args, principalClass: null, typeof(AppDelegate));
    }
}
