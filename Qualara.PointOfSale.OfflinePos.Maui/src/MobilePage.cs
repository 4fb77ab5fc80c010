/*
 * Hosts the mobile app's Blazor root in a web view watched by BlazorPage's watchdog, which records
 * its rebuilds and failed probes in the crash log passed in.
 */
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.Mobile;
using Qualara.PointOfSale.OfflinePos.Mobile.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Foundation;
using UIKit;
using WebKit;

namespace Qualara.PointOfSale.OfflinePos.Maui;

public sealed class MobilePage : BlazorPage
{
    public MobilePage(CrashLog crashes)
    {
        // Set before ShowWebView, which builds the view and starts the watchdog that records into
        // this log.
        Crashes = crashes;

        ShowWebView();
    }

    protected override CrashLog Crashes { get; }

    /// <summary>
    /// The watchdog calls this again for each rebuild, so every rebuild gets a fresh view on the
    /// same host page and root component.
    /// </summary>
    protected override BlazorWebView Build() => new()
    {
        HostPage = "wwwroot/index.html",
        RootComponents = { new RootComponent { Selector = "#app", ComponentType = typeof(MobileApp) } },
    };
}
