using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Qualara.PointOfSale.OfflinePos.Store;
using Foundation;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using UIKit;
using WebKit;

namespace Qualara.PointOfSale.OfflinePos.Maui;

// The register's own watchdog. It sits where the screen is and asks the page two things:
//
//   - has the runtime finished starting - the one thing the loading screen covers;
//   - has the page dropped off the air - gone, or showing Blazor's error bar.
//
// Blazor's reconnection dialog is not asked about.
public abstract class BlazorPage : ContentPage
{
    /// <summary>
    /// What a kill reads as, so the crash list says the screen ended rather than that one
    /// of its many steps went wrong.
    /// </summary>
    private sealed class ScreenDiedException(string state)
        : Exception(
            $"The register's web page answered \"{state}\"; WebKit had ended it while the app stood idle")
    {
    }

    /// <summary>
    /// Three bad answers in a row at five seconds each is fifteen seconds before a rebuild is
    /// considered; one "ok" in between starts the count again.
    /// </summary>
    private const int BadRounds = 3;

    // Starting is given longer, and is given it only before the register has ever drawn:
    // 24 rounds is two minutes, where the other states get 15 seconds. Once the register
    // has drawn, a page that says "starting" is treated like every other state.
    private const int StartingRounds = 24;

    /// <summary>
    /// Every count in this class is a number of these rounds, so changing it stretches or shortens
    /// every tolerance at once.
    /// </summary>
    private static readonly TimeSpan Round = TimeSpan.FromSeconds(5);

    // A rebuild is held back: there is no reason to build again within a minute of the
    // last one.
    private static readonly TimeSpan Between = TimeSpan.FromMinutes(1);

    // An element with this id is on the page from before any of Blazor's UI exists, and is
    // taken off at the start of the first render, so "this screen" means the very first
    // render and no later one. It does not say the runtime had started by then.
    private const string Probe =
        """
        (function () {
        	var app = document.getElementById('app');
        	if (!app) { return 'gone'; }
        	var bar = document.getElementById('blazor-error-ui');
        	if (bar && getComputedStyle(bar).display !== 'none') { return 'error'; }
        	return document.getElementById('pos-booting') ? 'starting' : 'ok';
        })()
        """;

    // A watchdog on its own schedule, rather than events off the view, so a revived app is
    // checked too.
    private IDispatcherTimer? _watch;

    // One probe at a time, because this runs on a timer and a slow answer must not stack
    // another one on top of it.
    private bool _asking;

    // Whether the register has ever drawn. Starting is only tolerated before it has.
    private bool _hasDrawn;

    /// <summary>
    /// Consecutive answers other than "ok"; it is cleared on "ok" and after each rebuild.
    /// </summary>
    private int _bad;
    /// <summary>
    /// Starts at the default value, so the first rebuild is never held back by Between.
    /// </summary>
    private DateTimeOffset _built;

    /// <summary>
    /// Called again on every rebuild, so it must return a new view each time rather than a cached
    /// one.
    /// </summary>
    protected abstract BlazorWebView Build();

    /// <summary>
    /// The log a rebuild and a failed probe are recorded in; null where the subclass has none.
    /// </summary>
    protected virtual CrashLog? Crashes => null;

    /// <summary>
    /// Puts the built view on the page and starts the watchdog.
    /// </summary>
    protected void ShowWebView()
    {
        // The watchdog reads whatever Content holds, so the view has to be in place before the
        // timer starts.
        Content = Build();

        Watch();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Also called from ShowWebView; Watch returns early the second time, so only one timer
        // ever runs.
        Watch();
    }

    private void Watch()
    {
        if (_watch is not null)
        {
            return;
        }

        // OnAppearing can run again, so the timer is kept and not re-made.
        _watch = Dispatcher.CreateTimer();
        _watch.Interval = Round;
        _watch.Tick += (_, _) => Ask();
        _watch.Start();
    }

    /// <summary>
    /// Async void, because the timer's Tick gives nothing to await; every exception has to be
    /// caught here or it would escape onto the dispatcher.
    /// </summary>
    private async void Ask()
    {
        if (_asking)
        {
            return;
        }

        _asking = true;

        try
        {
            var state = await ReadAsync();

            Judge(state);
        }
        catch (Exception ex)
        {
            Crashes?.Record(ex, $"{GetType().Name}: the screen's watchdog");
        }
        finally
        {
            // Cleared in finally, so a throw in Judge cannot leave the watchdog blocked for good.
            _asking = false;
        }
    }

    private async Task<string> ReadAsync()
    {
        // Only this shape is asked. Anything else answers "ok", which leaves the watchdog
        // doing nothing rather than guessing.
        if (Content is not BlazorWebView { Handler.PlatformView: WKWebView view })
        {
            return "ok";
        }

        // While the app is not active the page is not asked, and the answer is "ok" too.
        if (UIApplication.SharedApplication.ApplicationState != UIApplicationState.Active)
        {
            return "ok";
        }

        try
        {
            using var result = await view.EvaluateJavaScriptAsync(Probe);

            // A null result from WebKit counts as "gone", as does a failed evaluation just below.
            return result?.ToString() ?? "gone";
        }
        catch (Exception)
        {
            return "gone";
        }
    }

    private void Judge(string state)
    {
        // The register is on screen, so the loading screen has been replaced and its slower
        // tolerance no longer applies.
        if (state == "ok")
        {
            _hasDrawn = true;

            _bad = 0;

            return;
        }

        // Starting is tolerated longer only before the page has ever drawn; after that it is
        // treated like every other state.
        _bad++;

        // Example: before the first draw, "starting" needs 24 bad rounds (two minutes); "error" or
        // "gone" needs only 3 (fifteen seconds).
        var required = state == "starting" && !_hasDrawn ? StartingRounds : BadRounds;

        if (_bad < required)
        {
            return;
        }

        var now = DateTimeOffset.UtcNow;

        // Inside the minute the count is not cleared, so the first round after the minute ends
        // rebuilds straight away if the page is still bad.
        if (now - _built < Between)
        {
            return;
        }

        _bad = 0;
        _built = now;

        // The new view starts from its loading screen again, so it gets the longer starting
        // tolerance once more.
        _hasDrawn = false;

        // The shell's own record of this, so it shows that the shell built the screen again
        // rather than that something inside the page crashed.
        Crashes?.Record(new ScreenDiedException(state),
            $"{GetType().Name}: the screen was built again");

        // The new view is put up first, and the old view's handler is disconnected after.
        // A throw there is recorded rather than left to land on the timer.
        var previous = Content as BlazorWebView;

        // The old view stays referenced in previous until its handler is disconnected below.
        Content = Build();

        try
        {
            previous?.Handler?.DisconnectHandler();
        }
        catch (Exception ex)
        {
            Crashes?.Record(ex, $"{GetType().Name}: letting go of the old screen");
        }
    }
}
