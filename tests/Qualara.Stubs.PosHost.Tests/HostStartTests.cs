/*
 * Starts the POS host's Program.Main on a background thread, with a unit, a temporary data folder
 * and a sync-server address in the environment, and waits until Program.Running is set and has
 * started. xUnit makes a new instance for each test, so each test gets its own host. DisposeAsync
 * stops that host, joins the thread, clears the variables and deletes the folder.
 */
using Bunit;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

// The host is one per process (Program.Running): its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Qualara.Stubs.PosHost.Tests;

/// <summary>The register as the host starts it with POS_OU (no setup), its sync server out of reach.</summary>
public sealed class HostStartTests : IAsyncLifetime
{
    private readonly string _folder = Directory.CreateTempSubdirectory("pos-host-start").FullName;
    private Thread? _host;
    private WebApplication _register = null!;

    public async Task InitializeAsync()
    {
        // These are set before the thread starts, so they are already in the process environment
        // when Program.Main runs.
        Environment.SetEnvironmentVariable("POS_OU", "1");
        Environment.SetEnvironmentVariable("POS_DATA", _folder);
        Environment.SetEnvironmentVariable("POS_SYNC_SERVER", "http://127.0.0.1:9/");
        Texts.OnComputer = false;
        // Port 0 lets the OS pick a free port. A background thread cannot keep the test process
        // alive if the host hangs.
        _host = new Thread(() => Program.Main(["--urls", "http://127.0.0.1:0"])) { IsBackground = true };
        _host.Start();
        while (Program.Running is null) await Task.Delay(50);
        // Continuations run asynchronously, so the test does not resume inside the host's
        // ApplicationStarted callback.
        var started = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        // Register runs the callback at once if the app has already started.
        Program.Running.Lifetime.ApplicationStarted.Register(() => started.TrySetResult());
        await started.Task.WaitAsync(TimeSpan.FromSeconds(60));
        _register = Program.Running;
    }

    [Fact]
    public async Task The_grid_module_is_served_where_the_grid_imports_it_from()
    {
        await using var browser = new BunitContext();
        browser.JSInterop.Mode = JSRuntimeMode.Loose;
        browser.Services.AddFallbackServiceProvider(_register.Services);
        browser.Render<DataGrid<string>>(it => it.Add(grid => grid.Name, "test"));
        // This is the path the grid imported its module from; Single fails unless the grid made
        // exactly one import.
        var module = (string)browser.JSInterop.Invocations["import"].Single().Arguments[0]!;

        // The host page's base is "/".
        using var http = new HttpClient { BaseAddress = new Uri(_register.Urls.Single() + "/") };
        var served = await http.GetAsync(module);

        Assert.True(served.IsSuccessStatusCode, $"{module}: {served.StatusCode}");
    }

    [Fact]
    public void A_register_started_without_setup_speaks_of_the_computer()
    {
        Assert.Equal("Computeren", _register.Services.GetRequiredService<Texts>().Device("Tabletten", "Computeren"));
    }

    public Task DisposeAsync()
    {
        _register.Lifetime.StopApplication();
        _host?.Join(TimeSpan.FromSeconds(60));
        foreach (var name in new[] { "POS_OU", "POS_DATA", "POS_SYNC_SERVER" })
            Environment.SetEnvironmentVariable(name, null);
        // Releases pooled SQLite file handles so the delete below can remove the database files.
        SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
        return Task.CompletedTask;
    }
}
