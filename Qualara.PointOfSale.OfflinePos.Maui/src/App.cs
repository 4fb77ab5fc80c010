/*
 * Chooses which page the app's one window shows and supplies the iOS and Mac Catalyst pieces that
 * the shared POS code reaches through interfaces: dictation, printing, PDF-to-JPEG rendering and
 * App Store update checks. The setup page and the main page each host a Blazor web view. Each root
 * component gets its starting values and callbacks from MauiProgram's static state, and its
 * results are handed back to MauiProgram. ReopenPage only asks the operator to restart the app.
 * AppStoreUpdater keeps the store page found by DownloadNewerAsync, so ApplyAsync does something
 * only after a lookup has found a newer release.
 */
using System.Net.Http.Json;
using CoreGraphics;
using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Foundation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Speech;
using UIKit;
using Localization = Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Maui;

public sealed class App : Application
{
    readonly IServiceProvider _services;

    public App(IServiceProvider services)
    {
        _services = services;
    }

    /// <summary>
    /// Until setup is done, SetupPage is shown on any device; after that, mobile devices get
    /// MobilePage and others get MainPage. CrashLog is fetched with GetService, so it may be null,
    /// while SyncEndpoint and UiStall use GetRequiredService and throw if they are not registered.
    /// </summary>
    protected override Window CreateWindow(IActivationState activationState) =>
        MauiProgram.IsSetUp
            ? MauiProgram.IsMobile
                ? new Window(new MobilePage(_services.GetService<CrashLog>())) { Title = "Sapera mobil" }
                : new Window(new MainPage(_services.GetRequiredService<SyncEndpoint>(), _services.GetService<CrashLog>())) { Title = "Sapera Go" }
            : new Window(new SetupPage(_services.GetRequiredService<UiStall>())) { Title = "Sapera" };
}

/// <summary>
/// First run: the operator points the device at the sync server. Shown in place of the POS until that is done.
/// </summary>
public sealed class SetupPage : BlazorPage
{
    readonly UiStall _stall;

    public SetupPage(UiStall stall)
    {
        _stall = stall;
        ShowWebView();
    }

    protected override BlazorWebView Build()
    {
        // Copied into a local so the LoginStorage lambda captures the stall itself rather than the
        // page.
        var stall = _stall;
        var web = new BlazorWebView { HostPage = "wwwroot/index.html" };
        web.RootComponents.Add(new RootComponent
        {
            Selector = "#app",
            ComponentType = typeof(DeviceSetup),
            Parameters = new Dictionary<string, object?>
            {
                ["InitialAddress"] = MauiProgram.SyncServerAddress,
                ["InitialAccessKey"] = MauiProgram.SyncServerAccessKey,
                ["InitialStoreOrganizationalUnitId"] = MauiProgram.StoreOrganizationalUnitId,
                ["OnDone"] = EventCallback.Factory.Create<DeviceSetupResult>(this, MauiProgram.CompleteSetup),
                ["LoginStorage"] = (Func<string, ISessionStorage>)(name =>
                {
                    // Each call of the LoginStorage factory makes sure the named register's folder
                    // exists before LocalCache opens online.db inside it; CreateDirectory does
                    // nothing if the folder is already there.
                    var folder = MauiProgram.RegisterFolder(name);
                    Directory.CreateDirectory(folder);
                    // The cast gives the null a type, so this session storage is built with no key
                    // protection.
                    return new CacheSessionStorage(new LocalCache(Path.Combine(folder, "online.db"), TimeProvider.System, stall), (IKeyProtection?)null);
                }),
            },
        });
        return web;
    }
}

public sealed class ReopenPage : ContentPage
{
    public ReopenPage() =>
        Content = new VerticalStackLayout
        {
            Padding = 32,
            Spacing = 12,
            VerticalOptions = LayoutOptions.Center,
            Children =
            {
                new Label
                {
                    // Texts are looked up by their Danish wording, which is also what shows if no
                    // translation is found.
                    Text = Localization.Texts.L("Sapera Go skal startes igen"),
                    FontSize = 24,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                },
                new Label
                {
                    Text = Localization.Texts.L("Luk appen helt, og åbn den igen for at starte."),
                    FontSize = 17,
                    HorizontalTextAlignment = TextAlignment.Center,
                },
            },
        };
}

public sealed class MainPage : BlazorPage
{
    readonly SyncEndpoint _endpoint;

    public MainPage(SyncEndpoint endpoint, CrashLog crashes)
    {
        _endpoint = endpoint;
        Crashes = crashes;
        ShowWebView();
    }

    /// <summary>
    /// Assigned in the constructor before ShowWebView, together with _endpoint.
    /// </summary>
    protected override CrashLog Crashes { get; }

    protected override BlazorWebView Build()
    {
        var endpoint = _endpoint;
        var web = new BlazorWebView { HostPage = "wwwroot/index.html" };
        web.RootComponents.Add(new RootComponent
        {
            Selector = "#app",
            ComponentType = typeof(DeviceStart),
            Parameters = new Dictionary<string, object?>
            {
                ["Endpoint"] = endpoint,
                ["OnEndpointChanged"] = EventCallback.Factory.Create<Uri>(
                    this, address => MauiProgram.RememberSyncServer(address, endpoint.AccessKey)),
            },
        });
        return web;
    }
}

/// <summary>
/// Dictation through Apple's Speech recognition in Danish.
/// </summary>
public sealed partial class AppleDictation : IDictation
{
    /// <summary>
    /// Each read builds a fresh Danish recognizer and disposes it again; a null recognizer and one
    /// reported unavailable both give false.
    /// </summary>
    public bool IsAvailable
    {
        get
        {
            using var speech = Recognizer();
            return speech?.Available == true;
        }
    }

    static SFSpeechRecognizer Recognizer()
    {
        using var danish = new NSLocale("da-DK");
        return new SFSpeechRecognizer(danish);
    }

    /// <summary>
    /// Turns the callback-based authorization request into a Task. RunContinuationsAsynchronously
    /// keeps awaiting code from resuming inside the system's callback.
    /// </summary>
    static Task<SFSpeechRecognizerAuthorizationStatus> RequestSpeechAsync()
    {
        var permission = new TaskCompletionSource<SFSpeechRecognizerAuthorizationStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
        SFSpeechRecognizer.RequestAuthorization(status => permission.SetResult(status));
        return permission.Task;
    }

    // A pause this long ends what is said.
    static readonly TimeSpan PauseAfterSpeech = TimeSpan.FromSeconds(2);

    // With nothing said at all this long, give up.
    static readonly TimeSpan SilenceBeforeSpeech = TimeSpan.FromSeconds(6);
}

/// <summary>
/// Prints the PDF through the system's AirPrint dialog.
/// </summary>
public sealed class ApplePdfPrinter : IPdfPrinter
{
    /// <summary>
    /// The task completes once the dialog has been presented, not when the job prints, and its
    /// result is always null.
    /// </summary>
    public async Task<string?> PrintAsync(ReportDocument document)
    {
        // All UIKit work here has to happen on the main thread.
        await MainThread.InvokeOnMainThreadAsync(() =>
        {
            var controller = UIPrintInteractionController.SharedPrintController;
            var info = UIPrintInfo.PrintInfo;
            info.JobName = document.Name;
            info.OutputType = UIPrintInfoOutputType.General;
            controller.PrintInfo = info;
            controller.PrintingItem = NSData.FromArray(document.Pdf);
            var view = Platform.GetCurrentUIViewController()?.View;
            if (view != null)
            {
                // Anchors the dialog to a 1×1 rectangle at the centre of the current view, which
                // is where a popover presentation points.
                controller.PresentFromRectInView(new CGRect(view.Bounds.Width / 2, view.Bounds.Height / 2, 1, 1), view, true, null);
            }
            else
            {
                controller.Present(true, null);
            }
        });
        return null;
    }
}

/// <summary>
/// Turns a PDF into page images with <c>CGPDFDocument</c> and encodes them as JPEG.
/// </summary>
public sealed class ApplePdfRasterizer : IPdfRasterizer
{
    /// <summary>
    /// Renders off the main thread.
    /// </summary>
    public Task<IReadOnlyList<byte[]>> JpegPagesAsync(byte[] pdf, int dpi) =>
        Task.Run<IReadOnlyList<byte[]>>(() => Render(pdf, dpi));

    /// <summary>
    /// PDF pages are numbered from 1. Pages that cannot be read and pages whose JPEG encoding fails
    /// are skipped, so the list can be shorter than the page count. PDF sizes are in points (1/72
    /// inch): an A4 page of 595×842 points at 200 dpi becomes about 1653×2339 pixels.
    /// </summary>
    static IReadOnlyList<byte[]> Render(byte[] pdf, int dpi)
    {
        using var data = NSData.FromArray(pdf);
        using var provider = new CGDataProvider(data);
        using var document = new CGPDFDocument(provider);
        var pages = new List<byte[]>();
        for (var i = 1; i <= document.Pages; i++)
        {
            using var page = document.GetPage(i);
            if (page == null)
            {
                continue;
            }
            var box = page.GetBoxRect(CGPDFBox.Media);
            var size = new CGSize(box.Width * dpi / 72, box.Height * dpi / 72);
            // Scale 1: the size given is in pixels.
            using var format = new UIGraphicsImageRendererFormat { Scale = 1, Opaque = true };
            using var renderer = new UIGraphicsImageRenderer(size, format);
            using var image = renderer.CreateImage(context =>
            {
                var graphics = context.CGContext;
                using (var white = new CGColor(1, 1, 1))
                {
                    graphics.SetFillColor(white);
                    // The page is filled with white first because the format is opaque and JPEG
                    // has no transparency.
                    graphics.FillRect(new CGRect(CGPoint.Empty, size));
                    // CGPDFPage draws in the PDF's own coordinates, origin bottom left, so the page has to be turned
                    // the right way up.
                    graphics.TranslateCTM(0, size.Height);
                    // Together with the translation, the negative y scale flips the page upright
                    // and stretches the media box to the pixel size.
                    graphics.ScaleCTM(size.Width / box.Width, -size.Height / box.Height);
                    graphics.DrawPDFPage(page);
                }
            });
            // JPEG quality 0.9, on a 0 to 1 scale.
            using var jpeg = image.AsJPEG(0.9f);
            if (jpeg != null)
            {
                pages.Add(jpeg.ToArray());
            }
        }
        return pages;
    }
}

/// <summary>
/// Updates through the App Store: nothing here downloads or writes files, because the platform installs it.
/// </summary>
internal sealed class AppStoreUpdater : IAppUpdater, IDisposable
{
    // The store's own listing of the app, looked up by its bundle identifier.
    const string Lookup = "https://itunes.apple.com/lookup?bundleId=dk.taltevel.sapera.app&country=dk";

    /// <summary>
    /// The updater owns this client and disposes it in Dispose.
    /// </summary>
    readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(30) };

    // The page the operator is sent to, taken from the listing in the same breath as its version so the two
    // always belong to the same release.
    string? _page;

    public string Store => "App Store";
    public string CurrentVersion => AppInfo.Current.VersionString;

    /// <summary>
    /// Nothing is downloaded here; the store is only asked for its listing. A version is returned
    /// only if the first result has both a version and a page, both versions parse, and the
    /// published one is strictly higher. For example, installed 1.4 and published 1.5 return "1.5",
    /// while equal versions, or a text such as "1.5-beta" that Version.TryParse rejects, return
    /// null.
    /// </summary>
    public async Task<string?> DownloadNewerAsync(CancellationToken cancellationToken)
    {
        var answer = await _http.GetFromJsonAsync<LookupAnswer>(Lookup, cancellationToken);
        var app = answer?.Results is { Length: > 0 } results ? results[0] : null;
        if (app?.Version is not { } version || app.TrackViewUrl is not { } page
            || !Version.TryParse(version, out var published) || !Version.TryParse(CurrentVersion, out var installed)
            || published <= installed)
        {
            return null;
        }
        _page = page;
        return version;
    }

    /// <summary>
    /// Opens the store page on the main thread; it does nothing until a lookup has stored a page.
    /// </summary>
    public Task ApplyAsync() => _page is { } page
        ? MainThread.InvokeOnMainThreadAsync(() => Launcher.Default.OpenAsync(new Uri(page)))
        : Task.CompletedTask;

    /// <summary>
    /// GetFromJsonAsync uses the web defaults, which match property names without regard to case,
    /// so these map to the listing's results, version and trackViewUrl fields.
    /// </summary>
    sealed record LookupAnswer(LookupApp[]? Results);
    sealed record LookupApp(string? Version, string? TrackViewUrl);

    public void Dispose() => _http.Dispose();
}
