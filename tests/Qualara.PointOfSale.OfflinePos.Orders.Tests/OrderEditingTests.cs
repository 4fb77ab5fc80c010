/*
 * Tests OrderEditing against a loopback Gateway with a LocalOrderCache over SQLite in a temporary
 * folder. The cases cover loading an order, saving an edit as only its changes, falling back to
 * the cached copy when offline, refusing a queued edit that conflicts with the server, paging
 * through users, and creating with the same unique id across retries. Two tests need no gateway
 * and check the arithmetic of OrderFixedPrice.Apply and ActionCodeInfo.PriceFor.
 */
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.Orders.Tests;

public sealed class OrderEditingTests : IDisposable
{
    private const string GetOrder = "/api/financial/salesOrder/getSalesOrder";
    private const string UpdateOrder = "/api/financial/salesOrder/updateSalesOrder";
    private readonly Gateway _gateway = new();
    private readonly string _folder = Directory.CreateTempSubdirectory("orders").FullName;
    private readonly SaperaSession _session;
    private readonly OrderEditing _editing;

    /// <summary>
    /// xUnit makes a new instance per test, so each test gets its own gateway, folder, session and
    /// cache.
    /// </summary>
    public OrderEditingTests()
    {
        _session = Gateway.Session(new SaperaLogin(_gateway.Url, "acme", 4, "Anna", "T1", null, null, null, 7), out _);
        var stall = new UiStall(TimeProvider.System);
        _editing = new OrderEditing(_session, new LocalOrderCache(new LocalCache(Path.Combine(_folder, "cache.db"), TimeProvider.System, stall)));
    }

    /// <summary>Sales order 12 as Sapera holds it: one line of two hammers at 100 kr. ex VAT.</summary>
    internal static string Order(string subject) => $$$"""
        {"resultCode":0,"value":{"id":12,"identifier":"SO-12","state":2,"organizationalUnitId":7,"subject":"{{{subject}}}","customer":{"actorId":20,"fullName":"Bo"},
         "type":{"id":3,"displayName":"Værksted","allowedTaskTypes":[],"fields":[]},
         "salesOrderItems":[{"id":100,"order":1,"quantity":2,"price":100,"amount":250,"amountWithoutVat":200,
           "itemCurrency":{"currencyId":1,"rate":100},"inventoryItemData":{"productId":5,"displayName":"Hammer"}}]}}
        """;

    [Fact]
    public async Task An_order_is_loaded_edited_and_saved_as_its_changes()
    {
        _gateway.Answer(GetOrder, Order("Cykel"));
        _gateway.Answer(UpdateOrder, """{"code":1}""");

        var original = await _editing.LoadAsync(12);
        Assert.NotNull(original);
        Assert.True(original.IsEditable);
        Assert.Equal(("SO-12", "Cykel", 5, "Hammer", 2m), (original.Identifier, original.Subject, original.Lines[0].ProductId,
            original.Lines[0].Name, original.Lines[0].Quantity));

        // The copy is edited while original stays the baseline that SaveAsync compares it against.
        var edited = original.Copy();
        edited.Subject = "Cykel med ny kæde";
        edited.Lines[0].Quantity = 3;
        await _editing.SaveAsync(original, edited, 7, new OrderEditing.ActionCodeLookup([]));

        // The header and the line each go in one update, holding only what changed.
        var sent = _gateway.Requests.Where(it => it.Path == UpdateOrder).Select(it => it.Body).ToList();
        // The header update comes first, then the line update.
        Assert.Equal(2, sent.Count);
        Assert.Contains("Cykel med ny kæde", sent[0]);
        Assert.DoesNotContain("quantity", sent[0], StringComparison.OrdinalIgnoreCase);
        Assert.Contains("\"itemId\":100", sent[1]);
        Assert.Contains("\"quantity\":{\"value\":3", sent[1].Replace(" ", ""));
        // After saving, original holds the saved values.
        Assert.Equal("Cykel med ny kæde", original.Subject);
        Assert.Equal(3, original.Lines[0].Quantity);
    }

    [Fact]
    public async Task A_cleared_custom_price_goes_beside_another_change_as_a_price_no_longer_set_by_hand()
    {
        _gateway.Answer(GetOrder, Order("Cykel"));
        _gateway.Answer(UpdateOrder, """{"code":1}""");
        var original = (await _editing.LoadAsync(12))!;
        var edited = original.Copy();
        edited.Lines[0].Price = null;
        edited.Lines[0].Quantity = 3;

        await _editing.SaveAsync(original, edited, 7, new OrderEditing.ActionCodeLookup([]));

        var sent = Assert.Single(_gateway.Requests, it => it.Path == UpdateOrder).Body.Replace(" ", "");
        Assert.Contains("\"itemId\":100", sent);
        Assert.Contains("\"isPriceChangedManually\":{\"value\":false", sent);
    }

    [Fact]
    public async Task Offline_the_last_fetched_copy_stands_in()
    {
        _gateway.Answer(GetOrder, Order("Cykel"));
        await _editing.LoadAsync(12);
        // The first load put order 12 in the cache; from here the session acts as offline.
        await _session.SetSimulateOfflineAsync(true);

        Assert.Equal("Cykel", (await _editing.LoadAsync(12))?.Subject);
        // FetchAsync gives no cached fallback, and order 13 was never loaded, so both throw.
        await Assert.ThrowsAsync<OfflineException>(() => _editing.FetchAsync(12));
        await Assert.ThrowsAsync<OfflineException>(() => _editing.LoadAsync(13));
    }

    [Fact]
    public async Task A_queued_edit_is_refused_when_Sapera_changed_the_same_field_meanwhile()
    {
        _gateway.Answer(GetOrder, Order("Cykel"));
        await _editing.LoadAsync(12);
        // This journal is made without a user function.
        var journal = new ChangeJournal(Path.Combine(_folder, "journal.db"), TimeProvider.System, new UiStall(TimeProvider.System));
        var orders = new OrderJournal(journal, _editing);

        var edited = await orders.EditStartAsync(12);
        edited.Subject = "Cykel med ny kæde";
        orders.SaveEdit(edited);
        var entry = Assert.Single(journal.OpenEntries());
        var handler = new EditOrderHandler(_session, _editing, journal, []);

        // The check holds while the server's subject still matches the one the edit started from.
        Assert.True((await handler.CheckAsync(entry)).Holds);
        // The server's subject now differs in the same field the edit changed, so the next check
        // must fail.
        _gateway.Answer(GetOrder, Order("Cykel til Bo"));
        var check = await handler.CheckAsync(entry);
        Assert.False(check.Holds);
        Assert.Contains("emne", check.Reason);
    }

    [Fact]
    public async Task All_users_are_read_page_by_page_each_once_past_a_system_account()
    {
        // Sapera holds a system account (id 0) and users 1 to 100, a hundred to a page.
        const string GetUserPage = "/api/security/user/getUserPage";
        // The answer is built per request from the offset in the last getUserPage body: offset 0
        // gives ids 0 to 99, offset 100 gives only id 100, and offset 101 or more gives an empty
        // page.
        _gateway.Answer(GetUserPage, () =>
        {
            var offset = System.Text.Json.JsonDocument.Parse(_gateway.Requests.Last(it => it.Path == GetUserPage).Body).RootElement.GetProperty("offset").GetInt32();
            return "{\"entries\":[" + string.Join(",", Enumerable.Range(offset, Math.Max(0, Math.Min(100, 101 - offset)))
                .Select(id => $$"""{"id":{{id}},"displayName":"Bruger {{id}}"}""")) + "]}";
        });

        var users = await _editing.AllUsersAsync();

        // Ordering the ids makes the check ignore the order of pages; account 0 must be dropped
        // and no id repeated.
        Assert.Equal(Enumerable.Range(1, 100), users.Select(it => it.Id).Order());
    }

    [Fact]
    public void A_fixed_price_group_of_three_set_to_one_scales_its_lines_to_one()
    {
        var lines = new List<OrderLineEdit> { new() { ProductId = 5, Name = "Hammer", Quantity = 3, Price = 100, FixedGroup = 1, FixedGroupQuantity = 3 } };

        // The line starts as 3 hammers at 100 in fixed group 1 of size 3, and must end at quantity
        // 1, group size 1 and discount 20.
        OrderFixedPrice.Apply(lines, lines, 80, false, null, 1);

        Assert.Equal((1m, 20m, 1m), (lines[0].Quantity, lines[0].Discount, lines[0].FixedGroupQuantity));
    }

    [Theory]
    [InlineData(false, "/api/financial/salesOrder/createSalesOrder")]
    [InlineData(true, "/api/financial/salesOrderQuote/createSalesOrderQuote")]
    public async Task A_create_tried_again_after_a_failure_goes_with_the_same_unique_id(bool quote, string create)
    {
        // Every create call fails with status 500, so both attempts throw and the test compares
        // the uniqueId sent with each.
        _gateway.Fail(create, 500, "Tiden løb ud");
        var order = new OrderEdit { TypeId = 3, IsQuote = quote, Subject = "Cykel" };
        var codes = new OrderEditing.ActionCodeLookup([]);

        // Both attempts use the same OrderEdit; ThrowsAnyAsync accepts whatever exception type the
        // failure surfaces as.
        for (var attempt = 0; attempt < 2; attempt++)
            await Assert.ThrowsAnyAsync<Exception>(() => quote ? _editing.CreateQuoteAsync(order, 7, codes) : _editing.CreateAsync(order, 7, codes));

        var sent = _gateway.Requests.Where(it => it.Path == create).Select(it => System.Text.Json.Nodes.JsonNode.Parse(it.Body)!["uniqueId"]!.ToJsonString()).ToList();
        Assert.Equal(2, sent.Count);
        Assert.Equal(sent[0], sent[1]);
    }

    [Fact]
    public void An_action_code_prices_a_line_from_cost_only_when_it_says_so_and_else_keeps_the_line_price()
    {
        // Cost 40 raised by the 25 per cent VAT rate is 50, while an action code without
        // UseCostPrice keeps the line's 100.
        var line = new OrderLineEdit { ProductId = 5, Name = "Hammer", Quantity = 1, Price = 100, CostPrice = 40, VatRate = 25 };

        Assert.Equal(100m, new ActionCodeInfo(1, "Garanti", false).PriceFor(line));
        Assert.Equal(50m, new ActionCodeInfo(2, "Kostpris", false, UseCostPrice: true).PriceFor(line));
    }

    public void Dispose()
    {
        _gateway.Dispose();
        // Clearing the SQLite pools releases the cache and journal files so the folder can be
        // deleted.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, true);
    }
}
