/*
 * Runs back-office routes of the gateway as raw JSON posts under api/, each test against a freshly
 * built gateway on a free loopback port. Setup logs in as demo and stores the returned token as a
 * default header, so every later Post carries it. Post unwraps the errorOrValue.value envelope,
 * and Ids reduces a page answer to its sorted entry ids. Some tests first seed records through
 * kept/ routes, which are posted directly and whose answers are ignored.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The gateway stand-in's back-office rules, posted to as the service clients post (its data file, user "demo"):
/// customers' bulk status, consent, filter and merge, a sales order's copy and readiness and its serial-numbered line's item, an item sold by a dispatch, an item's bar code, the units reached, a task's attachment.</summary>
public sealed class CustomerAndOrderTests : IAsyncLifetime
{
    private WebApplication _gateway = null!;
    private HttpClient _http = null!;

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", "../../../../.."]);
        await _gateway.StartAsync();
        _http = new HttpClient { BaseAddress = new Uri(_gateway.Urls.Single()) };
        var login = await Post("security/authentication/login", new JsonObject { ["tenantDomainName"] = "demo", ["userNameOrEMail"] = "demo", ["password"] = "demo" });
        // The raw token string goes into Authorization with no scheme prefix, and
        // DefaultRequestHeaders makes every later request in the test send it.
        _http.DefaultRequestHeaders.Add("Authorization", (string)login!["token"]!);
    }

    public async Task DisposeAsync()
    {
        _http.Dispose();
        await _gateway.DisposeAsync();
    }

    private async Task<JsonNode?> Post(string route, JsonObject body)
    {
        var answer = await (await _http.PostAsJsonAsync("api/" + route, body)).Content.ReadFromJsonAsync<JsonObject>();
        // The JsonObject indexer returns null for a missing key, so a missing errorOrValue makes
        // the next index throw, while a missing value just comes back as null.
        return answer!["errorOrValue"]!["value"];
    }

    /// <summary>
    /// Sorting makes the comparisons independent of page order: entries with ids 4 and 2 come back
    /// as [2, 4].
    /// </summary>
    private async Task<int[]> Ids(string route, JsonObject body) =>
        (await Post(route, body))!["entries"]!.AsArray().Select(it => (int)it!["id"]!).Order().ToArray();

    [Fact]
    public async Task Customers_disabled_in_bulk_read_so_at_once_and_archived_or_deleted_lists_no_active_one()
    {
        // The operation id is kept for the status read, and the archive of 3001 runs before any
        // assertion, so both changes are in place when the lists are read.
        var operation = (int)(await Post("actors/actorBulkOperation/createActorBulkOperationForIds", new JsonObject { ["action"] = 3, ["ids"] = new JsonArray(1001) }))!["operationId"]!;
        await Post("actors/actor/archiveActors", new JsonObject { ["ids"] = new JsonArray(3001) });

        // The status is read right after creation with no polling, so the bulk operation is
        // expected to report state 2 on its first read.
        Assert.Equal(2, (int)(await Post("actors/actorBulkOperation/getActorBulkOperationStatus", new JsonObject { ["operationId"] = operation }))!["value"]!["state"]!);
        Assert.Equal(new[] { 1001 }, await Ids("actors/actor/getActorsPage", new JsonObject { ["enabledStates"] = new JsonArray(2) }));
        // With this combination of options, only the archived customer 3001 is expected; the
        // data's other customers must fall outside the filter.
        Assert.Equal(new[] { 3001 }, await Ids("actors/actor/getActorsPage", new JsonObject { ["isActiveOptions"] = 2, ["isArchivedOptions"] = 0, ["isDeletedOptions"] = 0 }));
    }

    [Fact]
    public async Task Customers_enabled_in_bulk_with_consent_read_it_received()
    {
        await Post("actors/actorBulkOperation/createActorBulkOperationForIds", new JsonObject { ["action"] = 6, ["ids"] = new JsonArray(1001, 3001) });

        foreach (var id in new[] { 1001, 3001 })
            Assert.True((bool?)(await Post("actors/actor/getActor", new JsonObject { ["id"] = id }))!["value"]!["communicationPreferences"]![0]!["isConsentReceived"]);
    }

    [Fact]
    public async Task A_customer_merged_into_another_leaves_it_what_it_had_on_account()
    {
        // Actor 4001 is seeded with a booked total of 70, and the draft below adds 40 to it, so
        // after the merge into 1001 the test expects 70 + 40 = 110 there.
        await _http.PostAsJsonAsync("kept/actors/actor", new JsonArray(new JsonObject { ["id"] = 4001, ["accountingDataRecord"] = new JsonObject { ["accountingTotalBookedAmount"] = 70 } }));
        // The two entries balance, 40 against -40. The (int?) cast makes the tuple's third element
        // nullable, so the second entry can carry no actor. An entry with an actor is sent with
        // entry type kind 2, and one without an actor with kind 1.
        foreach (var (account, amount, actor) in new[] { (5800, 40, (int?)4001), (1000, -40, null) })
            await Post("accounting/draftEntry/createDraftEntry", new JsonObject { ["draftId"] = 1, ["appendixNo"] = 1, ["accountId"] = account, ["amount"] = amount,
                ["entryTypeKind"] = actor is null ? 1 : 2, ["actorId"] = actor, ["organizationalUnitId"] = 1 });
        // The draft is booked before the merge, so the 40 on 4001 is already booked when 4001 is
        // merged into 1001.
        await Post("accounting/draft/startDraftBooking", new JsonObject { ["draftId"] = 1 });

        await Post("actors/actor/mergeActor", new JsonObject { ["fromId"] = 4001, ["toId"] = 1001 });

        Assert.Equal(110m, (decimal)(await Post("accounting/actorFinancialSummary/getActorAmount", new JsonObject { ["actorId"] = 1001 }))!["bookedAmount"]!);
        // Of the two draft entries only the 5800 one names an actor, and exactly one entry is
        // expected on 1001's summary page.
        Assert.Single((await Post("accounting/actorFinancialSummary/getActorFinancialSummaryPage", new JsonObject { ["actorId"] = 1001, ["count"] = 100, ["filter"] = new JsonObject() }))!["entries"]!.AsArray());
    }

    [Fact]
    public async Task A_sales_order_delivered_at_the_register_and_copied_answers_a_new_open_copy_made_now_with_its_lines()
    {
        // Order 2 is posted as sold at the register before it is copied. The copy is still
        // expected back as a new order in state 1, with dispatch state 1 and no promised date.
        await _http.PostAsJsonAsync("kept/pos/sale", new JsonArray(new JsonObject { ["invoiceOrderIds"] = new JsonArray(2) }));
        var copy = (int)(await Post("financial/salesOrder/copySalesOrder", new JsonObject { ["salesOrderId"] = 2 }))!["salesOrder"]!["id"]!;

        var read = (await Post("financial/salesOrder/getSalesOrder", new JsonObject { ["id"] = copy }))!["value"]!;
        Assert.Equal((DateTime.Today, "Kaffe, stor"), (((DateTimeOffset)read["createdInfo"]!["modifiedAt"]!).LocalDateTime.Date,
            (string?)read["salesOrderItems"]!.AsArray().Single()!["inventoryItemData"]!["displayName"]));
        Assert.Equal((1, 1, null), ((int)read["state"]!, (int)read["dispatchState"]!, read["promisedCompletionDate"])); // Draft, nothing dispatched
    }

    [Fact]
    public async Task A_sales_order_line_of_a_serial_numbered_product_asks_for_its_item_and_keeps_the_one_chosen()
    {
        var order = (int)(await Post("financial/salesOrder/createSalesOrder", new JsonObject { ["salesOrderTypeId"] = 1 }))!["salesOrder"]!["id"]!;
        var item = (int)(await Post("inventory/productInstance/createProductInstance", new JsonObject { ["productId"] = 8, ["serialNumber"] = "E-1" }))!["productInstanceId"]!;
        var line = (await Post("financial/salesOrder/addProductsToSalesOrder", new JsonObject { ["salesOrderId"] = order, ["products"] = new JsonArray(
            new JsonObject { ["product"] = new JsonObject { ["kind"] = 1, ["id"] = new JsonObject { ["value"] = 8 } }, ["quantity"] = new JsonObject { ["value"] = 1 } }) }))!["salesOrderItems"]![0]!;
        // DeepClone is needed because a JsonNode can belong to only one parent, and placing the
        // line's own node into the update object would throw. Only instanceId changes on the copy;
        // the rest of the line's inventory data is sent back as read.
        var inventory = line["inventoryItemData"]!.DeepClone();
        inventory["instanceId"] = item;

        await Post("financial/salesOrder/updateSalesOrder", new JsonObject { ["entityId"] = order, ["modelUpdates"] = new JsonArray(
            new JsonObject { ["modelType"] = "ChangeSalesOrderItemModelUpdate", ["itemId"] = (int)line["id"]!, ["inventoryItemData"] = new JsonObject { ["value"] = inventory } }) });

        var kept = (await Post("financial/salesOrder/getSalesOrder", new JsonObject { ["id"] = order }))!["value"]!["salesOrderItems"]![0]!["inventoryItemData"]!;
        Assert.Equal((true, item), ((bool)kept["isProductInstanceRequired"]!, (int)kept["instanceId"]!));
    }

    [Fact]
    public async Task An_item_a_dispatch_delivers_is_sold_and_no_longer_offered_as_unsold()
    {
        // The tuple's two creates run left to right, so E-1 is created first, and only that
        // instance goes on the dispatch.
        var (delivered, kept) = ((int)(await Post("inventory/productInstance/createProductInstance", new JsonObject { ["productId"] = 8, ["serialNumber"] = "E-1" }))!["productInstanceId"]!,
            (int)(await Post("inventory/productInstance/createProductInstance", new JsonObject { ["productId"] = 8, ["serialNumber"] = "E-2" }))!["productInstanceId"]!);
        var dispatch = (int)(await Post("financial/dispatch/createDispatch", new JsonObject { ["modelUpdates"] = new JsonArray(new JsonObject { ["modelType"] = "CreateDispatchItemModelUpdate",
            ["price"] = 3500, ["quantity"] = 1, ["inventoryItemData"] = new JsonObject { ["productId"] = 8, ["instanceId"] = delivered } }) }))!["id"]!;
        await Post("financial/dispatch/applyDispatch", new JsonObject { ["dispatchId"] = dispatch });

        Assert.Equal(new[] { kept }, await Ids("inventory/productInstance/getProductInstancePage", new JsonObject { ["productIds"] = new JsonArray(8), ["isSoldStates"] = new JsonArray(2) })); // NotSold
    }

    [Fact]
    public async Task An_item_made_with_a_bar_code_reads_it_as_its_bar_codes_code()
    {
        // The bar code is sent inside a value wrapper but is read back from the page as
        // barCode.code.
        var item = (int)(await Post("inventory/productInstance/createProductInstance", new JsonObject { ["productId"] = 8, ["serialNumber"] = "E-1", ["barCode"] = new JsonObject { ["value"] = "5790017000011" } }))!["productInstanceId"]!;

        // Single with a predicate picks the new instance out of all instances of product 8, and it
        // fails if that id appears zero or several times.
        var read = (await Post("inventory/productInstance/getProductInstancePage", new JsonObject { ["productIds"] = new JsonArray(8) }))!["entries"]!.AsArray().Single(it => (int)it!["id"]! == item)!;
        Assert.Equal("5790017000011", (string?)read["barCode"]?["code"]);
    }

    [Fact]
    public async Task An_open_order_promised_yesterday_is_counted_and_listed_as_past_its_deadline_and_not_once_aborted()
    {
        await Post("financial/salesOrder/createSalesOrder", new JsonObject { ["promisedCompletionDate"] = DateTimeOffset.Now.AddDays(-1) });
        var statistics = await Post("financial/salesOrder/getSalesOrdersReadinessStatistics", []);
        // Two missed deadlines are expected, one of them the order just made, and none promised
        // soon.
        Assert.Equal((2, 0), ((int)statistics!["deadlineMissedCount"]!, (int)statistics["promisedSoonCount"]!));
        // Ids 2 and 4 are order 2 and, by the test's expectation, the order created above.
        Assert.Equal(new[] { 2, 4 }, await Ids("financial/salesOrder/getSalesOrdersPage", new JsonObject { ["readinessStatuses"] = new JsonArray(4, 3) }));

        await Post("financial/salesOrder/abortSalesOrder", new JsonObject { ["salesOrderId"] = 2 });
        // Once order 2 is aborted, the same filter is expected to drop it and keep only order 4.
        Assert.Equal(new[] { 4 }, await Ids("financial/salesOrder/getSalesOrdersPage", new JsonObject { ["readinessStatuses"] = new JsonArray(4, 3) }));
    }

    [Fact]
    public async Task Demo_reaches_the_units_its_data_names_not_the_web_store()
    {
        var units = (await Post("security/organizationalUnit/getAccessibleOrganizationalUnits", new JsonObject { ["permissionTypeSystemName"] = "OrganizationalUnit.Access" }))!.AsArray();

        Assert.Equal(["Main", "Lager Nord"], units.Select(it => (string?)it!["displayName"]));
    }

    [Fact]
    public async Task A_file_attached_to_a_task_is_listed_on_it_and_makes_no_task()
    {
        var task = (int)(await Post("scheduling/calendarTask/createTask", new JsonObject { ["title"] = "Eftersyn" }))!["id"]!;
        // This create answers with the media item id itself as the value, not with an object
        // holding it.
        var media = (int)(await Post("media/mediaItem/createMediaItem", new JsonObject { ["fileName"] = "tilbud.pdf", ["mediaItemName"] = "tilbud" }))!;

        await Post("scheduling/calendarTask/addAttachmentToTask", new JsonObject { ["mediaItemId"] = media, ["taskReference"] = new JsonObject { ["id"] = task } });

        var attachment = (await Post("scheduling/calendarTask/getTask", new JsonObject { ["id"] = task }))!["value"]!["attachments"]!.AsArray().Single()!;
        Assert.Equal(("SchedulingMediaItemAttachment", media, "tilbud.pdf"), ((string?)attachment["modelType"], (int)attachment["mediaItemReference"]!["mediaItemId"]!, (string?)attachment["mediaItemReference"]!["fileName"]));
        // The task page is expected to list only the task made here, so adding the attachment must
        // not have created a task of its own.
        Assert.Equal(new[] { task }, await Ids("scheduling/calendarTask/getTasksPage", []));
    }
}
