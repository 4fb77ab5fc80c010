/*
 * Starts the gateway app on a loopback port with its data file, logs a session in against it, and
 * drives OrderEditing to create and read orders and quotes. OrderEditing works over that session
 * and a LocalOrderCache kept in a SQLite file inside a temporary folder. InitializeAsync sets up
 * the gateway, session and editor, and must finish before any test runs. DisposeAsync stops the
 * gateway, clears SQLite's connection pools and deletes the folder. The tests cover round-tripped
 * fields, claims from action codes, parent choices and finding users by name.
 */
using Microsoft.AspNetCore.Builder;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Stubs.Gateway;

namespace Qualara.PointOfSale.OfflinePos.Orders.Tests;

/// <summary>Orders and quotes made through OrderEditing against the gateway stand-in (stubs/Gateway) and its data file.</summary>
public sealed class SalesOrderStandInTests : IAsyncLifetime
{
    /// <summary>
    /// A new temporary folder, named with the prefix "orders", is created for each test instance
    /// when it is constructed.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("orders").FullName;
    private WebApplication _gateway = null!;
    private OrderEditing _editing = null!;
    private SaperaSession _session = null!;

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:Data", Path.Combine(AppContext.BaseDirectory, "gateway-data.json"),
            "--Gateway:RequestLog", "", "--Gateway:Clients", "", "--Logging:LogLevel:Default", "Warning"]);
        await _gateway.StartAsync();
        // The session is built from a login pointing at the gateway's bound URL; the out value is
        // discarded.
        var session = _session = Gateway.Session(new SaperaLogin(_gateway.Urls.Single(), "demo", 1, "demo", "token", null, null, null, 1), out _);
        // The local cache file lives in this instance's folder, so tests do not share cached
        // orders.
        _editing = new OrderEditing(session, new LocalOrderCache(new LocalCache(Path.Combine(_folder, "cache.db"), TimeProvider.System, new UiStall(TimeProvider.System))));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task An_order_or_quote_with_lines_is_created_and_found_again_with_its_lines_customer_and_phone(bool quote)
    {
        // The lines carry no prices; any price comes from creating the order, as checked at the
        // end.
        var order = new OrderEdit { IsQuote = quote, TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen", Subject = "Cykel", Phone = "20304050",
            Lines = [new OrderLineEdit { ProductId = 1, Name = "Kaffe, stor", Quantity = 2 }, new OrderLineEdit { ProductId = 3, Name = "Kanelsnegl", Quantity = 1 }] };
        // A lookup over no action codes, so no line maps to one.
        var codes = new OrderEditing.ActionCodeLookup([]);

        int id;
        if (quote)
        {
            // The quote call's result is not used; its id is read afterwards from order.Id, which
            // the call is expected to have filled in.
            await _editing.CreateQuoteAsync(order, 1, codes);
            id = order.Id!.Value;
        }
        else
            id = (await _editing.CreateAsync(order, 1, codes)).Id;

        // Quotes and orders are read back through their own fetch methods.
        var found = quote ? await _editing.FetchQuoteAsync(id) : await _editing.FetchAsync(id);
        Assert.NotNull(found);
        // No other payer was given, so none should come back.
        Assert.Null(found.OtherPayerId);
        Assert.Equal((1001, "Jens Hansen", "Cykel", 1, "20304050"), (found.CustomerId, found.CustomerName, found.Subject, found.TypeId, found.Phone));
        // The lines come back in the order they were sent, with their product, name and quantity.
        Assert.Equal([(1, "Kaffe, stor", 2m), (3, "Kanelsnegl", 1m)], found.Lines.Select(it => (it.ProductId, it.Name, it.Quantity)));
        // An order's added lines take their product's current price; a quote's lines come with the price the register sends.
        if (!quote) Assert.Equal([35m, 30m], found.Lines.Select(it => it.Price));
    }

    [Fact]
    public async Task A_line_with_the_claim_action_code_is_a_claim_of_its_order()
    {
        var order = new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen",
            Lines = [new OrderLineEdit { ProductId = 3, Name = "Kanelsnegl", Quantity = 1, ActionCodeId = 1 }, new OrderLineEdit { ProductId = 1, Name = "Kaffe, stor", Quantity = 1 }] };
        // This lookup is built from the codes the app lists, so ActionCodeId 1 on the first line
        // can be resolved.
        var id = (await _editing.CreateAsync(order, 1, new OrderEditing.ActionCodeLookup(await _editing.ActionCodesAsync()))).Id;

        // The claims are read straight from the session's claim service client rather than through
        // OrderEditing.
        var claims = await _session.CallAsync(async clients => (await clients.Resolve<Financial.Web.ServiceClients.ISalesOrderClaimApiServiceAsyncClient>()
            .GetSalesOrderClaimsAsync(new Financial.Web.ServiceClients.GetSalesOrderClaimsRequest { SalesOrderId = id })).UnwrapValue(), "test");
        // Only the line carrying the action code becomes a claim.
        Assert.Equal("Kanelsnegl", Assert.Single(claims).ItemDisplayName);
    }

    [Fact]
    public async Task Neither_an_orders_children_nor_its_grandchildren_are_parent_choices_for_it()
    {
        var codes = new OrderEditing.ActionCodeLookup([]);
        // Makes an order for the same customer, with a parent given by id and identifier string
        // when parent is not null.
        async Task<int> Order(int? parent) => (await _editing.CreateAsync(new OrderEdit { TypeId = 1, CustomerId = 1001, CustomerName = "Jens Hansen",
            ParentOrderId = parent, ParentOrderIdentifier = parent?.ToString() }, 1, codes)).Id;
        var top = await Order(null);
        var child = await Order(top);
        var grandchild = await Order(child);

        // Asks for parent choices for order top, with an empty pattern and customer 1001.
        var choices = (await _editing.ParentOrderChoicesAsync("", 1001, top)).Select(it => it.Id).ToList();

        // Order 1 is expected among the choices.
        Assert.Contains(1, choices);
        // Descendants at both depths are left out, not only direct children.
        Assert.DoesNotContain(child, choices);
        Assert.DoesNotContain(grandchild, choices);
    }

    [Fact]
    public async Task An_assignee_is_found_by_name()
    {
        // Exactly one user matches "Demo".
        Assert.Equal((1, "Demo user"), (await _editing.UsersAsync("Demo")).Select(it => (it.Id, it.Name)).Single());
    }

    [Fact]
    public async Task A_name_no_user_has_finds_no_assignee()
    {
        Assert.Empty(await _editing.UsersAsync("zzz"));
    }

    public async Task DisposeAsync()
    {
        await _gateway.DisposeAsync();
        // Pooled connections can keep cache.db open, which would make deleting the folder fail.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, true);
    }
}
