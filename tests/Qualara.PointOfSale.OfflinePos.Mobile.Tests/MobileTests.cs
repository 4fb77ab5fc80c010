/*
 * Exercises the phone app's services against a loopback Gateway that records every request. In
 * each test a service records a change in a ChangeJournal, and JournalRunner.RunAsync replays it
 * through the matching IChangeHandler. The test then checks the entry's state and the recorded
 * request bodies. Some tests build the services by hand around their own journal and LocalCache;
 * others take them from App(), which uses the AddMobileDevice wiring. xUnit makes a new instance
 * per test, so every test gets its own gateway and temporary folder, which Dispose removes.
 */
using Microsoft.Extensions.DependencyInjection;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;
using Qualara.PointOfSale.OfflinePos.Mobile.Counting;
using Qualara.PointOfSale.OfflinePos.Mobile.Orders;
using Qualara.PointOfSale.OfflinePos.Mobile.Receiving;
using Qualara.PointOfSale.OfflinePos.Mobile.Tasks;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Tests;

public sealed class MobileTests : IDisposable
{
    private readonly string _folder = Directory.CreateTempSubdirectory("mobile-tests").FullName;
    private readonly Gateway _gateway = new();

    [Fact]
    public void The_phone_app_is_wired_with_one_handler_per_change_kind()
    {
        var services = new ServiceCollection()
            .AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
        // No gateway or tenant is set in the options; resolving the services needs only the
        // folder.
        services.AddMobileDevice(new MobileOptions(_folder));
        using var provider = services.BuildServiceProvider();

        Assert.NotNull(provider.GetRequiredService<JournalRunner>());
        Assert.NotNull(provider.GetRequiredService<GoodsReceiptService>());
        Assert.NotNull(provider.GetRequiredService<SalesOrderService>());
        Assert.NotNull(provider.GetRequiredService<TaskService>());
        var kinds = provider.GetServices<IChangeHandler>().Select(it => it.Kind).ToList();
        // Comparing the list with its distinct form fails as soon as two handlers claim the same
        // kind.
        Assert.Equal(kinds.Distinct(), kinds);
        Assert.Contains(StockCountService.SendKind, kinds);
    }

    [Fact]
    public async Task A_sent_count_is_booked_into_its_draft_and_a_variance_count_only_by_its_differences()
    {
        _gateway.Answer("/api/inventory/stockDraftEntry/createStockAppendixWithDraftEntries",
            """{"stockAppendixCreateResult":{"appendixNo":41}}""");
        _gateway.Answer("/api/inventory/stockEntry/getStockItemsInLocationAvailability",
            """[{"resultCode":0,"value":{"stockCount":5}},{"resultCode":0,"value":{"stockCount":2}}]""");
        // Gateway.Session yields a session already logged in as user 4 at the loopback gateway, so
        // the test answers no login path.
        var session = Gateway.Session(new SaperaLogin(_gateway.Url, "acme", 4, "Anna", "T1", null, null, null, 7), out _);
        var stall = new UiStall(TimeProvider.System);
        var journal = new ChangeJournal(Path.Combine(_folder, "journal.db"), TimeProvider.System, stall, () => new JournalUser(4, "Anna"));
        var counting = new StockCountService(session, new LocalCache(Path.Combine(_folder, "cache.db"), TimeProvider.System, stall),
            journal, TimeProvider.System);
        // Only the count send handler is given, the one kind of change this test queues.
        var runner = new JournalRunner(journal, session, [new StockCountSendHandler(session)]);
        var shelf = new CountLocation(3, "Hylde 3");
        var coffee = new MobileProduct(1, null, "Kaffe", "K1", 40m);
        var tea = new MobileProduct(2, null, "Te", "T1", 30m);

        // Draft 10 is a status count: two taps on coffee count 2 and tea is set to 5, the two
        // counts the first booking must carry.
        counting.Count(10, coffee, shelf);
        counting.Count(10, coffee, shelf);
        counting.Count(10, tea, shelf, setQuantity: 5);
        var sent = counting.Send(new CountDraft(10, "Status", StockDraftKind.Settlement, 0, false));
        counting.Count(11, coffee, shelf, setQuantity: 3);
        counting.Count(11, tea, shelf, setQuantity: 5);
        var variance = counting.Send(new CountDraft(11, "Regulering", StockDraftKind.StockAdjustment, 0, false));
        // One run replays both sends, in the order they were queued.
        await runner.RunAsync();

        // Sending draft 10 cleared its locally counted lines.
        Assert.Empty(counting.Lines(10));
        Assert.Equal((JournalState.Sent, JournalState.Sent), (journal.Find(sent.Id)!.State, journal.Find(variance.Id)!.State));
        // Spaces are removed so the Contains checks hold however the serializer spaces its JSON.
        var booked = _gateway.Requests.Where(it => it.Path.EndsWith("/createStockAppendixWithDraftEntries"))
            .Select(it => it.Body.Replace(" ", "")).ToList();
        Assert.Equal(2, booked.Count);
        // The status count books what was counted; the variance count only coffee's difference (3 counted, 2 on hand),
        // the stock on hand coming back in the order of the list (newest first: tea, then coffee).
        Assert.Contains("\"count\":2", booked[0]);
        Assert.Contains("\"count\":5", booked[0]);
        Assert.Contains("\"count\":1", booked[1]);
        // Tea counted at 5 against 5 on hand differs by 0, so product 2 is left out of the
        // variance booking.
        Assert.DoesNotContain("\"productId\":2", booked[1]);
    }

    [Fact]
    public async Task My_tasks_are_fetched_and_a_state_change_is_replayed_onto_the_task()
    {
        var task = """{"id":5,"title":"Skift kæde","taskType":{"id":2,"displayName":"Værksted"},"taskState":{"id":1,"displayName":"Åben","taskStateKind":1}}""";
        _gateway.Answer("/api/scheduling/calendarTask/getTasksPage", """{"entries":[{"id":5}]}""");
        // The $$ raw string keeps the JSON braces literal and splices the task in with {{task}}.
        _gateway.Answer("/api/scheduling/calendarTask/getTask", $$"""{"resultCode":0,"value":{{task}}}""");
        // The task type lists the states a task can be moved to; the test picks the one with id 3.
        _gateway.Answer("/api/scheduling/taskType/getTaskType",
            """{"resultCode":0,"value":{"id":2,"taskStates":[{"id":1,"displayName":"Åben","taskStateKind":1},{"id":3,"displayName":"Færdig","taskStateKind":3}]}}""");
        // Worklogs and worklog locks are answered empty so those lookups find nothing.
        _gateway.Answer("/api/scheduling/taskWorklog/getTaskWorklogsPage", """{"entries":[]}""");
        _gateway.Answer("/api/scheduling/userWorklogLock/getUserWorklogLocks", "[]");
        _gateway.Answer("/api/scheduling/calendarTask/updateTask", """{"id":5}""");
        var session = Gateway.Session(new SaperaLogin(_gateway.Url, "acme", 4, "Anna", "T1", null, null, null, 7), out _);
        var stall = new UiStall(TimeProvider.System);
        var journal = new ChangeJournal(Path.Combine(_folder, "journal.db"), TimeProvider.System, stall, () => new JournalUser(4, "Anna"));
        var tasks = new TaskService(session, new LocalCache(Path.Combine(_folder, "cache.db"), TimeProvider.System, stall), journal);

        var mine = Assert.Single((await tasks.MineAsync(refresh: true)).Tasks);
        Assert.Equal(("Skift kæde", "Åben"), (mine.Title, mine.StateName));
        // ChangeState returns the journal entry, whose Result after the replay holds the new
        // state's name.
        var done = tasks.ChangeState(mine, mine.States.Single(it => it.Name == "Færdig"));
        await new JournalRunner(journal, session, [new TaskStateHandler(session, tasks)]).RunAsync();

        Assert.Equal((JournalState.Sent, "Færdig"), (journal.Find(done.Id)!.State, journal.Find(done.Id)!.Result));
        // The update carries the chosen state's id 3, wrapped in a value object.
        Assert.Contains(_gateway.Requests, it => it.Path.EndsWith("/updateTask") && it.Body.Replace(" ", "").Contains("\"taskStateId\":{\"value\":3}"));
    }

    [Fact]
    public async Task Goods_received_against_a_purchase_order_are_counted_and_sent_as_the_line_quantity()
    {
        _gateway.Answer("/api/financial/purchaseDelivery/createPurchaseDeliveryBasedOnPurchaseOrder", """{"code":1,"id":30}""");
        _gateway.Answer("/api/financial/purchaseDelivery/getPurchaseDelivery", """
            {"resultCode":0,"value":{"id":30,"identifier":"PD-30","state":1,"purchaseDeliveryItems":[{"id":301,"order":1,"quantity":4,"price":50,
             "inventoryItemData":{"productId":1,"displayName":"Kaffe"},"purchaseOrderItemReference":{"purchaseOrderId":9,"purchaseOrderIdentifier":"PO-9","purchaseOrderItemId":91}}]}}
            """);
        // Order item 91 has 5 ordered and 1 delivered; the expected 4 matches both 5 less 1 and
        // the delivery line's own quantity.
        _gateway.Answer("/api/financial/purchaseOrder/getPurchaseOrder",
            """{"resultCode":0,"value":{"id":9,"identifier":"PO-9","purchaseOrderItems":[{"id":91,"quantity":5,"deliveredQuantity":1}]}}""");
        _gateway.Answer("/api/financial/purchaseDelivery/updatePurchaseDelivery", """{"code":1}""");
        using var app = App();
        var receipts = app.GetRequiredService<GoodsReceiptService>();

        var created = await receipts.CreateFromOrderAsync(new OrderToReceive(9, "PO-9", "Kaffehuset", "Kaffe", null, default));
        var receipt = Assert.IsType<ReceiptView>(created.Receipt);
        Assert.Equal(("PO-9", 4m), (receipt.PurchaseOrders, receipt.Lines[0].Expected));
        var coffee = new MobileProduct(1, null, "Kaffe", "K1", 40m);
        receipts.Receive(receipt, coffee);
        receipts.Receive(receipt, coffee, 2m);
        // SaveCount returns the journal entry that the later Find checks.
        var entry = receipts.SaveCount(receipt)!;
        await app.GetRequiredService<JournalRunner>().RunAsync();

        Assert.Equal(JournalState.Sent, app.GetRequiredService<ChangeJournal>().Find(entry.Id)!.State);
        var update = Assert.Single(_gateway.Requests, it => it.Path.EndsWith("/updatePurchaseDelivery")).Body.Replace(" ", "");
        Assert.Contains("\"itemId\":301,\"quantity\":{\"value\":3.0}", update);
    }

    [Fact]
    public async Task The_order_list_shows_my_open_orders_as_fetched()
    {
        // The page answer carries only the order id; everything the test asserts about the order
        // comes from the getSalesOrder answer.
        _gateway.Answer("/api/financial/salesOrder/getSalesOrdersPage", """{"entries":[{"id":12}]}""");
        _gateway.Answer("/api/financial/salesOrder/getSalesOrder", """
            {"resultCode":0,"value":{"id":12,"identifier":"SO-12","state":2,"organizationalUnitId":7,"subject":"Cykel","customer":{"actorId":20,"fullName":"Bo"},
             "totalAmount":250,"salesOrderItems":[{"id":100,"order":1,"quantity":2,"price":100,"amount":250,"inventoryItemData":{"productId":5,"displayName":"Hammer"}}]}}
            """);
        // Order types, action codes, payment terms and product instances are answered empty so
        // those lookups find nothing.
        _gateway.Answer("/api/financial/salesOrderType/getSalesOrderTypes", "[]");
        _gateway.Answer("/api/financial/actionCode/getAllActionCodes", "[]");
        _gateway.Answer("/api/accounting/paymentTerm/getPaymentTerms", "[]");
        _gateway.Answer("/api/inventory/productInstance/getProductInstancePage", """{"entries":[]}""");
        using var app = App();

        var mine = await app.GetRequiredService<SalesOrderService>().MineAsync(refresh: true);

        var order = Assert.Single(mine.Orders);
        Assert.Equal(("SO-12", "Cykel", "Bo", 250m, "Hammer", 2m),
            (order.Identifier, order.Subject, order.CustomerName, order.TotalAmount, order.Lines[0].Name, order.Lines[0].Quantity));
        // The page request filters on the logged-in user's id 4 as assignee.
        Assert.Contains("\"assigneeUserId\":{\"value\":4}", Assert.Single(_gateway.Requests, it => it.Path.EndsWith("/getSalesOrdersPage")).Body.Replace(" ", ""));
    }

    /// <summary>The phone app as AddMobileDevice joins it, logged in at the loopback gateway.</summary>
    private ServiceProvider App()
    {
        var services = new ServiceCollection()
            .AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
        services.AddMobileDevice(new MobileOptions(_folder));
        services.AddSingleton(Gateway.Session(new SaperaLogin(_gateway.Url, "acme", 4, "Anna", "T1", null, null, null, 7), out _));
        return services.BuildServiceProvider();
    }

    public void Dispose()
    {
        _gateway.Dispose();
        // Pooled SQLite connections hold the database files open, so the pools are cleared before
        // the folder is deleted.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
    }
}
