/*
 * Runs the gateway app from GatewayApp in-process on a free loopback port, seeded from
 * gateway-data.json, and drives the phone services that AddMobileDevice wires against it. Tests
 * put data in place either straight through the gateway clients or OrderEditing, or by queueing
 * changes that JournalRunner.RunAsync replays. They then read the data back through TaskService,
 * MyDayService or SalesOrderService. The session is logged in as user 1, and the tasks and orders
 * are assigned to user 1 so they count as mine.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Mobile.MyDay;
using Qualara.PointOfSale.OfflinePos.Mobile.Orders;
using Qualara.PointOfSale.OfflinePos.Mobile.Tasks;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Stubs.Gateway;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Tests;

/// <summary>"Min dag" and the order list in mobile mode against the gateway stand-in (stubs/Gateway) and its data file.</summary>
public sealed class MyDayStandInTests : IAsyncLifetime
{
    private readonly string _folder = Directory.CreateTempSubdirectory("mobile").FullName;
    private WebApplication _gateway = null!;

    public async Task InitializeAsync()
    {
        // Port 0 lets the system pick a free port, which Urls.Single() later reads back; the data
        // file is read from the test output folder.
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:Data", Path.Combine(AppContext.BaseDirectory, "gateway-data.json"),
            "--Gateway:RequestLog", "", "--Gateway:Clients", "", "--Logging:LogLevel:Default", "Warning"]);
        await _gateway.StartAsync();
    }

    private ServiceProvider Device()
    {
        var services = new ServiceCollection()
            .AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
        services.AddMobileDevice(new MobileOptions(_folder));
        services.AddSingleton(Gateway.Session(new SaperaLogin(_gateway.Urls.Single(), "demo", 1, "demo", "token", null, null, null, 1), out _));
        return services.BuildServiceProvider();
    }

    [Fact]
    public async Task Time_logged_on_a_task_shows_in_my_day()
    {
        using var app = Device();
        // The task is created and then given user 1, the session's own user, as assignee before
        // MineAsync is asked for it.
        await app.GetRequiredService<SaperaSession>().CallAsync(async clients =>
        {
            var calendar = clients.Resolve<ICalendarTaskApiServiceAsyncClient>();
            var id = (await calendar.CreateTaskAsync(new CreateTaskCommand { TaskTypeId = 1, Title = "Skift kæde" })).UnwrapValue().Id;
            return (await calendar.ChangeAssigneesOfTasksAsync(new ChangeAssigneesOfTasksCommand { TasksWithAssigneeChanges =
                [new TaskWithAssigneeChanges { TaskId = id, AddAssignees = [new TaskAssigneeReference { UserId = 1, AssigneeTypeId = 1 }], RemoveAssignees = [] }] })).UnwrapValue();
        });
        var tasks = app.GetRequiredService<TaskService>();

        // The start and end values differ by 90, the minutes the day's entry is expected to
        // report.
        tasks.RegisterTime(Assert.Single((await tasks.MineAsync(refresh: true)).Tasks), DateTime.Today, 480, 570, 90, "Kæde skiftet");
        await app.GetRequiredService<JournalRunner>().RunAsync();

        var entry = Assert.Single((await app.GetRequiredService<MyDayService>().DayAsync(DateTime.Today, refresh: true)).Day!.Entries);
        Assert.Equal(("Skift kæde", 90, "Kæde skiftet"), (entry.Title, entry.Minutes, entry.Worklogs.Single().Description));
    }

    [Fact]
    public async Task An_open_order_assigned_to_me_is_in_my_order_list()
    {
        using var app = Device();
        var order = new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel", AssigneeUserId = 1 };

        // CreateAsync sends the order to the gateway itself, with no journal replay before
        // MineAsync.
        var id = (await app.GetRequiredService<OrderEditing>().CreateAsync(order, 1, new OrderEditing.ActionCodeLookup([]))).Id;

        Assert.Equal([id], (await app.GetRequiredService<SalesOrderService>().MineAsync(refresh: true)).Orders.Select(it => it.Id));
    }

    [Fact]
    public async Task An_order_made_on_the_phone_and_assigned_to_me_is_kept_as_mine()
    {
        using var app = Device();

        // SaveCreate queues the new order for the runner; after the replay, MineAsync with
        // refresh: false must already list it without fetching again.
        app.GetRequiredService<OrderJournal>().SaveCreate(new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel", AssigneeUserId = 1 }, 1, null);
        await app.GetRequiredService<JournalRunner>().RunAsync();

        Assert.Equal("Cykel", Assert.Single((await app.GetRequiredService<SalesOrderService>().MineAsync(refresh: false)).Orders).Subject);
    }

    [Fact]
    public async Task A_part_added_on_the_phone_costs_the_products_price()
    {
        using var app = Device();
        var order = new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel", AssigneeUserId = 1 };
        var id = (await app.GetRequiredService<OrderEditing>().CreateAsync(order, 1, new OrderEditing.ActionCodeLookup([]))).Id;
        var orders = app.GetRequiredService<SalesOrderService>();

        // The product is passed with no price, so the 35 expected on the line has to come from the
        // gateway's product data.
        orders.AddItem((await orders.FetchAsync(id))!, new MobileProduct(1, null, "Kaffe, stor", "KAF-1", null), 1);
        await app.GetRequiredService<JournalRunner>().RunAsync();

        Assert.Equal(35m, Assert.Single((await orders.FetchAsync(id))!.Lines).Price);
    }

    public async Task DisposeAsync()
    {
        // Stops the gateway, then clears the SQLite pools so the folder's database files can be
        // deleted.
        await _gateway.DisposeAsync();
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, true);
    }
}
