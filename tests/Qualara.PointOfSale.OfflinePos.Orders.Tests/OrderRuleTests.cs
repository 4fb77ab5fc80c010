/*
 * Runs the gateway app in process on a loopback port with its data file, then posts JSON to its
 * /api/financial/{service}/{operation} routes to check how it handles sales orders: sub-orders,
 * bulk invoicing, time trackers, attachments, shipments, aborting, collecting, dispatching and
 * shipping labels. xUnit makes a new instance for each test, so each test gets its own freshly
 * started app. Post returns the errorOrValue.value of each answer, and Order and Read use it to
 * create and read orders. Most tests work only with orders they create, so ids are read from
 * answers rather than fixed.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.PointOfSale.OfflinePos.Orders.Tests;

/// <summary>The gateway stand-in's rules for sales orders, asked as the Financial clients ask them (their JSON).</summary>
public sealed class OrderRuleTests : IAsyncLifetime
{
    /// <summary>
    /// Set in InitializeAsync; the null-forgiving initializer only quiets the nullable warning
    /// until then.
    /// </summary>
    private WebApplication _gateway = null!;
    /// <summary>
    /// One client serves every post of a test and is disposed with the app.
    /// </summary>
    private readonly HttpClient _http = new();

    public async Task InitializeAsync()
    {
        // Port 0 lets the OS choose a free port, which Post later reads back through Urls; the
        // data file is the copy next to the test assembly, the request log and client settings are
        // given empty values, and logging drops below Warning.
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:Data", Path.Combine(AppContext.BaseDirectory, "gateway-data.json"),
            "--Gateway:RequestLog", "", "--Gateway:Clients", "", "--Logging:LogLevel:Default", "Warning"]);
        // The app must be started before Urls holds the bound address that Post builds its URLs
        // from.
        await _gateway.StartAsync();
    }

    public async Task DisposeAsync()
    {
        _http.Dispose();
        // Disposing the app also stops it, so no separate StopAsync call is made.
        await _gateway.DisposeAsync();
    }

    /// <summary>
    /// The HTTP status is not checked, only the body. A missing errorOrValue makes the indexing
    /// throw, but a missing value yields null. Urls.Single() expects exactly one bound address.
    /// </summary>
    private async Task<JsonNode?> Post(string service, string operation, JsonObject sent) =>
        (await (await _http.PostAsJsonAsync($"{_gateway.Urls.Single()}/api/financial/{service}/{operation}", sent)).Content.ReadFromJsonAsync<JsonObject>())!["errorOrValue"]!["value"];

    /// <summary>A new order of Jens Hansen (1001) with a line of two coffees, its id as the created order's result names it.</summary>
    private async Task<int> Order(params JsonObject[] updates) => (int)(await Post("salesOrder", "createSalesOrder", new JsonObject
    {
        ["customer"] = new JsonObject { ["actorId"] = 1001, ["fullName"] = "Jens Hansen" }, ["modelUpdates"] = new JsonArray(updates),
        ["salesOrderItems"] = new JsonArray(new JsonObject { ["quantity"] = 2, ["price"] = 35, ["inventoryItemData"] = new JsonObject { ["productId"] = 1 } }),
    }))!["salesOrder"]!["id"]!;

    /// <summary>
    /// Reads the id of each element in array order; a null list throws.
    /// </summary>
    private static List<int> Ids(JsonNode? list) => list!.AsArray().Select(o => (int)o!["id"]!).ToList();

    [Fact]
    public async Task A_sub_order_is_made_as_itself_and_listed_by_its_parent_only()
    {
        // A parent with no model updates, so it is a plain order.
        var parent = await Order();
        // The child names its parent both by id and by the id as an identifier string.
        var child = await Order(new JsonObject { ["modelType"] = "ChangeSalesOrderModelUpdate",
            ["parentSalesOrder"] = new JsonObject { ["value"] = new JsonObject { ["salesOrderId"] = parent, ["identifier"] = parent.ToString() } } });

        // The two orders are made one after the other, so the child's id should follow the
        // parent's. Its total comes from the single line that Order adds: 2 × 35 = 70.
        Assert.Equal((parent + 1, 70m), (child, (decimal)(await Post("salesOrder", "getSalesOrder", new JsonObject { ["id"] = child }))!["value"]!["totalAmount"]!));
        // Only the direct child is listed under the parent.
        Assert.Equal([child], Ids(await Post("salesOrder", "getSalesOrdersByParent", new JsonObject { ["salesOrderId"] = parent })));
        // The child has no children of its own, so its list is empty.
        Assert.Empty(Ids(await Post("salesOrder", "getSalesOrdersByParent", new JsonObject { ["salesOrderId"] = child })));
        // With an empty pattern for customer 1001 and ids 1 and the parent excluded, the child
        // must be the only order the lookup returns.
        Assert.Equal([child], Ids(await Post("salesOrder", "lookupSalesOrders", new JsonObject { ["pattern"] = "", ["maxOptions"] = 12,
            ["customerId"] = new JsonObject { ["value"] = 1001 }, ["idsToExclude"] = new JsonObject { ["value"] = new JsonArray(1, parent) } })));
    }

    [Fact]
    public async Task Orders_marked_for_bulk_invoicing_are_one_customers_candidate_and_make_one_invoice()
    {
        // Two orders for the same customer; main is created first.
        var (main, other) = (await Order(), await Order());
        foreach (var order in new[] { main, other })
            await Post("salesOrder", "markSalesOrderSupportBulkInvoicing", new JsonObject { ["salesOrderId"] = order });

        // Single throws unless organizational unit 1 has exactly one candidate, which is the one
        // customer's two marked orders taken together.
        var candidate = (await Post("bulkInvoice", "getBulkInvoicingCandidates", new JsonObject { ["organizationalUnitId"] = 1 }))!["candidates"]!.AsArray().Single()!;
        // The first order is expected as the main order and the second as the only other order.
        Assert.Equal((1001, main, other), ((int)candidate["customer"]!["id"]!, (int)candidate["mainOrder"]!["id"]!, Ids(candidate["otherOrders"]).Single()));
        var queued = (await Post("bulkInvoice", "bulkInvoiceSalesOrders", new JsonObject { ["salesOrders"] = new JsonArray(new JsonObject
            { ["mainSalesOrderId"] = main, ["otherSalesOrderIds"] = new JsonObject { ["value"] = new JsonArray(other) } }) }))!["queuedRequisitionIds"]!;
        // DeepClone is needed because a JsonNode can have only one parent, and the queued ids
        // already belong to the previous answer.
        var requisition = (await Post("bulkInvoice", "getBulkInvoiceSalesOrdersRequisitions", new JsonObject { ["requisitionIds"] = queued.DeepClone() }))![0]!["value"]!;
        // Again a clone, because the generated invoice's id node belongs to the requisition.
        var invoice = (await Post("invoice", "getInvoice", new JsonObject { ["id"] = requisition["generatedInvoice"]!["id"]!.DeepClone() }))!["value"]!;
        // One invoice item per order, and the total is 2 × 70 = 140.
        Assert.Equal((2, 140m), (invoice["invoiceItems"]!.AsArray().Count, (decimal)invoice["totalAmount"]!));
        // Once invoiced, the orders no longer show up as candidates, even with no organizational
        // unit given.
        Assert.Empty((await Post("bulkInvoice", "getBulkInvoicingCandidates", new JsonObject()))!["candidates"]!.AsArray());
    }

    [Fact]
    public async Task A_tracker_runs_pauses_and_completes_into_a_worklog_of_its_order()
    {
        var order = await Order();
        // The tracker is tied to the order through a ChangeTimeTrackerModelUpdate on creation.
        var made = await Post("timeTracker", "createTimeTracker", new JsonObject { ["userId"] = 1, ["modelUpdates"] = new JsonArray(
            new JsonObject { ["modelType"] = "ChangeTimeTrackerModelUpdate", ["salesOrderId"] = new JsonObject { ["value"] = order } }) });
        // The same request object is reused for every start, stop and complete call below.
        var tracker = new JsonObject { ["timeTrackerId"] = (int)made!["id"]! };

        Assert.Equal(1, (int)(await Post("timeTracker", "startTimeTracker", tracker))!["code"]!);
        // Element [0] assumes this tracker comes first among user 1's pending trackers.
        var pending = (await Post("timeTracker", "getPendingTimeTrackersForUser", new JsonObject { ["userId"] = 1 }))!["entities"]![0]!;
        Assert.Equal((true, order), ((bool)pending["isStarted"]!, (int)pending["salesOrder"]!["id"]!));
        // A second tracker for the same user, with no order.
        var other = (int)(await Post("timeTracker", "createTimeTracker", new JsonObject { ["userId"] = 1 }))!["id"]!;
        Assert.Equal(2, (int)(await Post("timeTracker", "startTimeTracker", new JsonObject { ["timeTrackerId"] = other }))!["code"]!); // another runs
        // Stopping and starting again gives the tracker a second interval before it is completed.
        await Post("timeTracker", "stopTimeTracker", tracker);
        await Post("timeTracker", "startTimeTracker", tracker);
        Assert.Equal(1, (int)(await Post("timeTracker", "completeTimeTracker", tracker))!["code"]!);

        var worklog = (await Post("salesOrderTasks", "getSalesOrderWorklogs", new JsonObject { ["salesOrderId"] = order }))!["entities"]!.AsArray().Single()!;
        // One worklog for user 1 with 0 minutes, since the runs last only as long as the test's
        // calls.
        Assert.Equal((1, 0), ((int)worklog["userId"]!, (int)worklog["timeSpentMinutes"]!));
        var slot = (await Post("timeTracker", "getTimeTrackerPage", new JsonObject { ["salesOrderIds"] = new JsonObject { ["value"] = new JsonArray(order) } }))!["entries"]![0]!;
        // Two intervals, one for each start.
        Assert.Equal((true, 2), ((bool)slot["isCompleted"]!, slot["intervals"]!.AsArray().Count));
    }

    [Fact]
    public async Task An_attachment_is_listed_by_the_order_that_owns_it()
    {
        // Owner 1 is the id that the listing below asks for as sales order 1.
        await Post("salesOrderAttachment", "createSalesOrderAttachment", new JsonObject { ["ownerId"] = 1, ["mediaItemId"] = 7, ["fileName"] = "a.txt", ["title"] = "a" });

        Assert.Equal(["a.txt"], (await Post("salesOrderAttachment", "getAllSalesOrderAttachments", new JsonObject { ["salesOrderId"] = 1 }))!.AsArray().Select(a => (string)a!["fileName"]!));
        // An order that owns no attachment gets an empty list.
        Assert.Empty((await Post("salesOrderAttachment", "getAllSalesOrderAttachments", new JsonObject { ["salesOrderId"] = 2 }))!.AsArray());
    }

    [Fact]
    public async Task A_shipment_reads_its_method_by_name()
    {
        // The first method the app lists is used, so the expected display name below is that
        // method's.
        var method = (int)(await Post("shipping", "getShippingMethods", new JsonObject()))![0]!["id"]!;
        // Weight 1.2 is sent with unit 2; the test only checks that the value comes back as sent.
        await Post("shipping", "createShipment", new JsonObject { ["saleOrderId"] = 1, ["shippingMethodId"] = method, ["shippingTotalWeight"] = new JsonObject { ["value"] = 1.2, ["unit"] = 2 } });

        // Single checks that the page for sale order 1 holds exactly this shipment.
        var shipment = (await Post("shipping", "getShipmentPage", new JsonObject { ["saleOrderId"] = 1, ["count"] = 100 }))!["entries"]!.AsArray().Single()!;
        // The shipment reports its method's display name, found from the method id, and the weight
        // value it was created with.
        Assert.Equal(("GLS Erhverv", 1.2m), ((string)shipment["shippingMethod"]!["displayName"]!, (decimal)shipment["totalWeight"]!["value"]!));
    }

    /// <summary>
    /// Returns getSalesOrder's value for the id and throws if it is missing.
    /// </summary>
    private async Task<JsonNode> Read(int order) => (await Post("salesOrder", "getSalesOrder", new JsonObject { ["id"] = order }))!["value"]!;

    [Fact]
    public async Task An_order_aborted_reads_so_and_reopened_reads_in_progress()
    {
        var order = await Order();
        // Aborting the new order is expected to return code 1.
        Assert.Equal(1, (int)(await Post("salesOrder", "abortSalesOrder", new JsonObject { ["salesOrderId"] = order }))!["code"]!);
        Assert.Equal(7, (int)(await Read(order))["state"]!);
        await Post("salesOrder", "reopenSalesOrder", new JsonObject { ["salesOrderId"] = order });
        Assert.Equal(2, (int)(await Read(order))["state"]!);
    }

    [Fact]
    public async Task An_order_is_collected_once_and_its_collection_rejected()
    {
        // The request carries the new order's id and is posted unchanged by all three calls.
        var order = new JsonObject { ["salesOrderId"] = await Order() };
        Assert.Equal(1, (int)(await Post("collectSalesOrder", "collectSalesOrder", order))!["code"]!);
        Assert.Equal(2, (int)(await Post("collectSalesOrder", "collectSalesOrder", order))!["code"]!); // AlreadyCollected
        // Rejecting the collection is accepted, and the order then reads as not collected.
        Assert.Equal(1, (int)(await Post("collectSalesOrder", "rejectSalesOrderCollection", order))!["code"]!);
        Assert.False((bool)(await Read((int)order["salesOrderId"]!))["isCollected"]!);
    }

    [Fact]
    public async Task An_applied_dispatch_dispatches_the_order_lines_it_names()
    {
        var order = await Order();
        // The id of the order's only line, as the app assigned it.
        var line = (int)(await Read(order))["salesOrderItems"]![0]!["id"]!;
        // One dispatch item for quantity 2 of that line, which is the full quantity Order gives
        // it.
        var dispatch = (int)(await Post("dispatch", "createDispatch", new JsonObject { ["modelUpdates"] = new JsonArray(new JsonObject { ["modelType"] = "CreateDispatchItemModelUpdate",
            ["quantity"] = 2, ["salesOrderItemReference"] = new JsonObject { ["salesOrderId"] = order, ["salesOrderItemId"] = line } }) }))!["id"]!;

        Assert.Equal(1, (int)(await Post("dispatch", "applyDispatch", new JsonObject { ["dispatchId"] = dispatch }))!["code"]!);
        var read = await Read(order);
        // After applying, the test expects dispatchState 3 and a dispatched quantity of 2, the
        // whole line.
        Assert.Equal((3, 2m), ((int)read["dispatchState"]!, (decimal)read["salesOrderItems"]![0]!["dispatchedQuantity"]!));
    }

    [Fact]
    public async Task A_shipping_label_is_printed_for_an_order_with_a_shipment_only()
    {
        // The same request is posted before and after the shipment exists.
        var order = new JsonObject { ["saleOrderId"] = await Order(), ["agentProfileId"] = 1 };
        Assert.Equal(3, (int)(await Post("shipping", "printSaleOrderShippingLabel", order))!["resultKind"]!); // MissingShipmentId
        // The id is cloned because its node already belongs to the order request.
        await Post("shipping", "createShipment", new JsonObject { ["saleOrderId"] = order["saleOrderId"]!.DeepClone(), ["shippingMethodId"] = 1 });
        // With a shipment present, printing reports resultKind 1 instead of 3.
        Assert.Equal(1, (int)(await Post("shipping", "printSaleOrderShippingLabel", order))!["resultKind"]!);
    }
}
