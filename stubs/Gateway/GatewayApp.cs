// Stand-in for the Qualara server (the gateway the service clients post to; not in this repo and not rebuilt).
// It answers POST {base}/api/{module}/{service}/{operation} (JSON, or multipart/form-data for uploads) as HTTP 200 with
// the Response<T> envelope {"errorOrValue":{"value":…}} or {"errorOrValue":{"error":{"errorCode":N,…}}}, and the
// downloads GET {base}/api/{module}/{service}/{operation}/?{query}. Login and the current user come from Accounts;
// every other route works on what the Store keeps, by the operation's prefix (a batch's commands each so); a receipt
// put in stock delivers to its purchase order's lines (taken out of stock, it takes that back and is a draft again),
// and a stock transfer takes the entries it names from their draft. Every request but those that Settlements and
// Reports answer goes to a JSON-lines file. A register connects to its agent hub at /signalr (AgentHub).
// Settings (appsettings.json, or --Gateway:Name=value): Data (tenant and kept entities, users among them),
// RequestLog, Clients (a folder searched for the service-client assemblies), TokenMinutes, SmtpHost and SmtpPort (where
// Mails sends); paths are relative to the program's folder.
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Qualara.Stubs.Gateway;

public static class GatewayApp
{
    private const int NotExists = 5, JsonDeserializationError = 14; // ErrorCode

    /// <summary>The entities that keep a log of their changes, each with the type name it logs.</summary>
    private static readonly Dictionary<string, string> Logged = new() { ["financial/purchaseInvoice"] = "PurchaseInvoice", ["accounting/recurringAppendix"] = "RecurringAppendixTemplate" };

    /// <summary>A logged value's JSON as written (a date's "+", a name's "æ", not escaped).</summary>
    private static readonly JsonSerializerOptions AsWritten = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private static readonly (string Kind, string[] Prefixes)[] Kinds =
    [
        ("create", ["create", "add"]),
        ("get", ["get", "find", "lookup", "search", "list", "count", "check", "exists", "is"]),
        ("step", ["register", "mark", "process", "approve", "book", "move", "discard", "order"]),
        ("update", ["update", "change", "set"]),
        ("delete", ["delete", "remove"]),
        ("clear", ["clear"]),
        ("copy", ["copy"]),
    ];

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var settings = builder.Configuration.GetSection("Gateway");
        string? PathOf(string name) => settings[name] is { Length: > 0 } path ? Path.GetFullPath(path, AppContext.BaseDirectory) : null;

        var data = PathOf("Data") is { } dataPath ? JsonNode.Parse(File.ReadAllText(dataPath)) as JsonObject : null;
        var store = new Store();
        foreach (var (key, entities) in data?["kept"] as JsonObject ?? [])
        foreach (var entity in (entities as JsonArray ?? []).OfType<JsonObject>())
        {
            var kept = store.Keep(key, entity, Store.IdOf(entity));
            // A polymorphic model (an IDataField) keeps the "modelType" that names its type to the client.
            if (entity["modelType"] is { } modelType) kept["modelType"] = modelType.DeepClone();
            // A received file (an inbox mail's PDF) is kept as its text lines ("pdfLines"), read as a one-page PDF of them.
            if (entity["pdfLines"] is JsonArray lines) store.KeepFile(key, Store.IdOf(kept)!.Value, new Store.KeptFile(Pdf.Page(lines.Select(l => (string?)l ?? "")), (string?)entity["fileName"] ?? "", "application/pdf"));
        }
        var accounts = new Accounts(store, (string?)data?["tenant"] ?? "", TimeSpan.FromMinutes(settings.GetValue("TokenMinutes", 60)));
        var shapes = new Shapes(PathOf("Clients")) { Referenced = store.Referenced };
        store.UnitsOf = shapes.UnitsOf;
        store.Reads = (service, name) => shapes.ReadModel(service)?.GetProperty(name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance) is not null;
        var log = new RequestLog(PathOf("RequestLog"));
        var mails = new Mails(settings["SmtpHost"], settings.GetValue("SmtpPort", 25), shapes);
        var gate = new object();
        builder.Services.AddSignalR();

        var app = builder.Build();
        // The agent hub the register connects to (its AgentHub: pushes only, none sent here).
        app.UseWebSockets();
        app.MapHub<AgentHub>("/signalr");
        app.Logger.LogInformation("Qualara gateway stand-in: {Count} client operations known; requests go to {Log}", shapes.Count, log.Path);

        app.MapPost("/{**path}", async (HttpContext http, string path) =>
        {
            var route = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (route.Length < 3) return Results.NotFound();
            JsonObject sent;
            Store.KeptFile? file;
            try
            {
                (sent, file) = await ReadAsync(http.Request);
            }
            catch (JsonException e)
            {
                log.Write(http, null);
                return Fail(JsonDeserializationError, e.Message);
            }
            log.Write(http, sent);
            lock (gate)
            {
                try
                {
                    store.SignedIn = accounts.UserOf(http.Request.Headers.Authorization);
                    return Envelope(route[^3] == "security" && Accounts.Answers(route[^2], route[^1])
                        ? accounts.Answer(route[^1], sent, http.Request.Headers.Authorization)
                        : Inbox.Answers(route[^2], route[^1]) ? Inbox.Answer(store, shapes, route[^2], route[^1], sent)
                        : Actors.Answers(route[^2], route[^1]) ? Actors.Answer(store, route[^1], sent)
                        : MyDay.Answers(route[^2], route[^1]) ? MyDay.Answer(store, shapes, route[^2], route[^1], sent)
                        : Assistant.Answers(route[^2], route[^1]) ? Assistant.Answer(store, shapes, route[^2], route[^1], sent)
                        : Stock.Answers(route[^2], route[^1]) ? Stock.Answer(store, shapes, route[^2], route[^1], sent)
                        : PurchaseInvoiceStock.Answers(route[^2], route[^1]) ? PurchaseInvoiceStock.Answer(store, shapes, route[^1], sent)
                        : Instances.Answers(route[^2], route[^1]) ? Instances.Answer(store, shapes, route[^2], route[^1], sent)
                        : Products.Answers(route[^2], route[^1]) ? Products.Answer(store, shapes, route[^2], route[^1], sent)
                        : Calendar.Answers(route[^2], route[^1]) ? Calendar.Answer(store, shapes, route[^1], sent)
                        : TimeTrackers.Answers(route[^2], route[^1]) ? TimeTrackers.Answer(store, shapes, route[^2], route[^1], sent)
                        : SalesOrderSteps.Answers(route[^2], route[^1]) ? SalesOrderSteps.Answer(store, shapes, route[^2], route[^1], sent)
                        : ClaimMatches.Answers(route[^2], route[^1]) ? ClaimMatches.Answer(store, shapes, route[^1], sent)
                        : Mails.Answers(route[^1], sent) ? mails.Answer(store, route[^1], sent)
                        : Ledger.Answers(route[^2], route[^1]) ? Ledger.Answer(store, shapes, route[^2], route[^1], sent)
                        : Approvals.Answers(route[^2], route[^1]) ? Approvals.Answer(store, shapes, route[^1], sent)
                        : ImportAccounting.Answers(route[^2], route[^1]) ? ImportAccounting.Answer(store, shapes, route[^1], sent)
                        : route[^1] == "executeBatch" ? Batch(store, shapes, route[^3], sent)
                        : Respond(store, shapes, route[^3], route[^2], route[^1], sent, file));
                }
                catch (RefusedException e)
                {
                    return Fail(e.Code, e.Message);
                }
            }
        });

        app.MapGet("/{**path}", (HttpContext http, string path) =>
        {
            var route = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (route.Length < 3) return Results.NotFound();
            var sent = new JsonObject();
            foreach (var (name, value) in http.Request.Query)
                sent[name] = Scalar(value.ToString());
            log.Write(http, sent);
            var key = $"{route[^3]}/{route[^2]}";
            lock (gate)
            {
                var file = Store.RequestedId(sent, route[^2]) is { } id ? store.FileOf(key, id) : null;
                return file is null ? Fail(NotExists, $"{key} keeps no such file") : Results.File(file.Content, file.MediaType, file.Name);
            }
        });
        Settlements.Use(app, store, gate);
        Reports.Use(app, store, gate);
        SyncTool.Use(app);
        return app;
    }

    /// <summary>Works on what <paramref name="store"/> keeps under "module/service", by the operation's prefix, and
    /// answers in the shape the client expects.</summary>
    private static JsonNode? Respond(Store store, Shapes shapes, string module, string service, string operation, JsonObject sent, Store.KeptFile? file)
    {
        // The stock transfer service's transfers (a createStockTransfer, read as its operations) are kept apart from its entries,
        // the sale service's returned lines (Settlements) from its sales, the product service's merges from its products, and
        // the shipping service's methods (a shipment's "shippingMethodId" reads as the kept method) from its shipments;
        // the outgoing expenses are the payouts the sync server passed on (Settlements); the bank reconciliations are kept
        // apart from their lines (ImportAccounting); a product's bar codes (getProductBarCodes of the inventoryBarCode service) are
        // the productBarCode entities that a label draft entry names.
        var key = operation is "createStockTransfer" or "getStockTransferOperationPage" ? $"{module}/stockTransferOperation"
            : operation == "getSaleReturnItemsPage" ? $"{module}/saleReturnItem"
            : operation == "getProductMergeOperationPage" ? $"{module}/productMergeOperation" : service == "outgoingExpense" ? "pos/payout"
            : service == "importAccounting" ? $"{module}/importAccountingDraft"
            : operation.Contains("ShippingMethod") ? $"{module}/shippingMethod"
            : operation == "getProductBarCodes" ? $"{module}/productBarCode" : $"{module}/{service}";
        var type = shapes.Of(service, operation);
        var id = Store.RequestedId(sent, service);
        var one = id is { } named ? store.Find(key, named) : null;
        List<JsonObject>? many = null;
        int? found = null;
        var kind = Kinds.FirstOrDefault(k => k.Prefixes.Any(p => operation.StartsWith(p) && (operation.Length == p.Length || char.IsUpper(operation[p.Length])))).Kind;
        if (kind == "step" && one is null && operation.StartsWith("register")) kind = "create";
        // "set…Ready" moves the state as a step does (Shapes.StateOf: made ready, a sales order is in progress), and so does
        // "remove…FromStock" where the states know InStock (a receipt taken out of stock, not deleted: a draft again).
        if (kind == "update" && operation.EndsWith("Ready") || operation.EndsWith("FromStock") && shapes.StateOf(service, "inStock") is not null) kind = "step";
        // "un…" ("undo…Discarding") takes back a step on the entity it names.
        var undo = kind is null && operation.StartsWith("un") && one is not null;
        if (undo) kind = "step";
        // An update or step naming a list of the service's entities ("purchaseInvoiceIds") changes each of them.
        if (id is null && kind is "update" or "step" && Shapes.Unwrap(Shapes.Get(sent, service + "Ids")) is JsonArray listed)
        {
            foreach (var each in listed.Select(Shapes.Number).OfType<int>().ToList())
            {
                var single = Without(sent, service + "Ids");
                single["id"] = each;
                Respond(store, shapes, module, service, operation, single, null);
            }
            return shapes.Answer(type, null, null);
        }
        var made = one is null;
        // A purchase invoice or recurring template as it was before an update or step, for its log (below).
        var before = Logged.ContainsKey(key) && kind is "update" or "step" ? one?.DeepClone() as JsonObject : null;
        switch (kind)
        {
            // An invoice made from a sales order is an invoice based on the order (its customer and lines), which the order
            // then names ("invoiceId": its related invoice) and is invoiced by (all of it).
            case "create" when operation == "createInvoiceBasedOnSalesOrder" && one is not null:
                var invoice = Respond(store, shapes, module, "invoice", operation, sent, null) as JsonObject;
                (one["invoiceId"], one["invoiceState"]) = (invoice?["id"]?.DeepClone(), 3); // SalesOrderInvoiceState.FullyInvoiced
                return invoice;
            // A withdraw (create…Withdraw) from the gift card or refund coupon it names is a line of its "withdraws", and a
            // discard…Withdraw discards the one it names; the card's amounts are what its withdraws not discarded leave. One from
            // a card that doesn't exist, a blocked (discarded) gift card, an unsold one, or of more than is left, is refused with the client's result code.
            case "create" or "step" when operation.EndsWith("Withdraw") && (one is not null || kind == "create"):
                if (kind == "create" && (one is null ? 2 : (bool?)one["isDiscarded"] == true ? 6 : service == "giftCard" && one["soldAt"] is null ? 3 // …NotExists, GiftCardIsDiscarded, GiftCardNotSold
                        : Amounts.Number(Shapes.Get(sent, "amount")) > Amounts.Number(one["remainingAmount"]) ? service == "giftCard" ? 5 : 4 : (int?)null) is { } refused) // NotEnoughMoney
                    return shapes.Answer(type, new JsonObject { ["resultCode"] = refused }, null);
                if (one["withdraws"] is not JsonArray withdraws) one["withdraws"] = withdraws = [];
                var withdraw = Without(sent, "modelType", service + "Id");
                (withdraw["state"], withdraw["registeredAt"]) = (1, withdraw["registeredAt"]?.DeepClone() ?? DateTimeOffset.Now);
                if (kind == "create") store.AddLine(one, "withdraws", withdraw);
                else if (withdraws.OfType<JsonObject>().FirstOrDefault(w => Store.IdOf(w) == Shapes.Number(Shapes.Get(sent, service + "WithdrawId"))) is { } discarded) discarded["state"] = 2;
                var taken = withdraws.OfType<JsonObject>().Where(w => Shapes.Number(w["state"]) == 1).ToList();
                (one["withdrawnAmount"], one["remainingAmount"], one["hasWithdraws"]) = (taken.Sum(w => Amounts.Number(w["amount"])), Amounts.Number(one["amount"]) - taken.Sum(w => Amounts.Number(w["amount"])), taken.Count > 0);
                Store.Stamp(one, false, store.SignedIn);
                return shapes.Answer(type, new JsonObject { ["withdrawData"] = new JsonObject { [service + "Id"] = id, [service + "Identifier"] = one["identifier"]?.DeepClone(), ["withdrawId"] = Store.IdOf((JsonObject)withdraws[^1]!) } }, null);
            // Relations made from an actor ("currentActorId": a customer's contact person) are its "relations", the other on
            // the right side; the answer lists their ids.
            case "create" when operation == "createActorRelations" && store.Find("actors/actor", Shapes.Number(Shapes.Get(sent, "currentActorId")) ?? 0) is { } current:
                foreach (var relation in (Shapes.Unwrap(Shapes.Get(sent, "relations")) as JsonArray ?? []).OfType<JsonObject>())
                    store.AddLine(current, "relations", new JsonObject { ["leftActorId"] = Store.IdOf(current), ["rightActorId"] = relation["relatedActorId"]?.DeepClone(),
                        ["relationTypeId"] = relation["relationTypeId"]?.DeepClone(), ["relationRoleId"] = relation["relationRoleId"]?.DeepClone() });
                return new JsonArray((current["relations"] as JsonArray ?? []).TakeLast((Shapes.Unwrap(Shapes.Get(sent, "relations")) as JsonArray)?.Count ?? 0).Select(r => (JsonNode?)Store.IdOf((JsonObject)r!)).ToArray());
            // A credit note ("…CreditNote") of the entity named is a new one of its kind, its first state, with its lines
            // (each a new line, none of it in stock) taken back, that names the entity it credits ("originalInvoiceId") and is a credit note.
            case "create" when operation.EndsWith("CreditNote") && one is not null && shapes.ItemsOf(service) is { } credited:
                var note = Copy(store, shapes, key, service, one, credited, creditedLine =>
                {
                    var line = Without(creditedLine, "uuid", "quantity", "deliveredQuantity", "deliveries");
                    (line["quantity"], line["originalInvoiceItemId"]) = (-Amounts.Number(creditedLine["quantity"]), Store.IdOf(creditedLine));
                    return line;
                }, "state", "accountingAppendixNumber", service + "Id");
                (note["originalInvoiceId"], note["isCreditNote"]) = (Store.IdOf(one), true);
                (one, made) = (note, true);
                break;
            // Products added to a sales order ("products") are each added as one alone is (below); the answer holds their lines.
            case "create" when operation == "addProductsToSalesOrder" && one is not null:
                var descriptors = Shapes.Unwrap(Shapes.Get(sent, "products")) as JsonArray ?? [];
                foreach (var descriptor in descriptors.OfType<JsonObject>())
                {
                    var single = Without(descriptor);
                    single["salesOrderId"] = id;
                    Respond(store, shapes, module, service, "addProductToSalesOrder", single, null);
                }
                return shapes.Answer(type, new JsonObject { ["salesOrderItems"] = new JsonArray((one["salesOrderItems"] as JsonArray ?? []).TakeLast(descriptors.Count).Select(l => l?.DeepClone()).ToArray()) }, null);
            // "add … to <service>" names the entity: what it sent becomes a line of it.
            case "create" when one is not null && shapes.ItemsOf(service) is { } items:
                store.AddLine(one, items, sent);
                // An added product's line takes the kept product's name, number, cost and whether it takes an item, and its current price.
                if (Shapes.Unwrap(Shapes.Get(sent, "product")) is JsonObject described && Store.RequestedId(described, "product") is { } productId
                    && store.Referenced("product", productId) is { } product && one[items] is JsonArray { Count: > 0 } added)
                {
                    var fields = product["product"] as JsonObject ?? product;
                    added[^1]!["inventoryItemData"] = new JsonObject { ["productId"] = productId, ["displayName"] = fields["displayName"]?.DeepClone(),
                        ["productIdentifier"] = fields["identifier"]?.DeepClone(), ["costPrice"] = fields["costPrice"]?.DeepClone(), ["isProductInstanceRequired"] = Shapes.Flag(fields["isInstanceRequired"]) };
                    added[^1]!["price"] = Products.Price(store, product)?.DeepClone();
                }
                break;
            // "<service>Sources" (an appendix's stock draft entries), or the "items" an "add…" sends (a label draft's), are kept
            // each as an entity of the service, with the ids its other source names (the appendix's stockDraftId) and the
            // product of its stock item, as a create's; the answer refers to each.
            case "create" when (Shapes.Get(sent, service + "Sources") ?? (operation.StartsWith("add") ? Shapes.Get(sent, "items") : null)) is JsonArray sources:
                var head = sent.Select(p => Shapes.Unwrap(p.Value)).OfType<JsonObject>().FirstOrDefault() ?? [];
                one = new JsonObject { ["references"] = new JsonArray(sources.OfType<JsonObject>().Select(source =>
                {
                    var entry = store.Keep(key, source);
                    foreach (var (name, value) in head.Where(p => p.Key.EndsWith("Id"))) entry[name] ??= Shapes.Unwrap(value)?.DeepClone();
                    if (entry["stockItem"] is JsonObject stockItem) foreach (var (name, value) in stockItem) entry[name] ??= value?.DeepClone();
                    return (JsonNode)new JsonObject { ["id"] = Store.IdOf(entry) };
                }).ToArray()) };
                if (key == Stock.Drafts) Stock.Number(store, one);
                break;
            // A transfer keeps its draft and the draft's entries that it names, which leave the draft for it.
            case "create" when operation == "createStockTransfer" && Shapes.Unwrap(Shapes.Get(sent, "criteria")) is JsonObject criteria:
                var entryIds = (Shapes.Unwrap(criteria["entryIds"]) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                var moved = store.All($"{module}/{service}").Where(e => entryIds.Contains(Store.IdOf(e)) && Shapes.Number(e["stockTransferDraftId"]) == Shapes.Number(criteria["stockTransferDraftId"])).ToList();
                store.Remove($"{module}/{service}", moved);
                one = store.Keep(key, new JsonObject { ["stockTransferDraftId"] = criteria["stockTransferDraftId"]?.DeepClone(),
                    ["isClickAndCollect"] = Shapes.Unwrap(Shapes.Get(sent, "isClickAndCollect"))?.DeepClone(), ["entries"] = new JsonArray(moved.ToArray<JsonNode>()) });
                Stock.Send(store, one);
                break;
            // A bulk operation enabling, disabling or enabling with consent (their consent received) the actors it names ("ids")
            // changes each at once and is kept done (Completed), found by its "operationId" as its status is asked.
            case "create" when operation == "createActorBulkOperationForIds" && Shapes.Number(Shapes.Get(sent, "action")) is 2 or 3 or 6 && Shapes.Unwrap(Shapes.Get(sent, "ids")) is JsonArray acted:
                foreach (var actor in store.All("actors/actor").Where(a => acted.Any(n => Shapes.Number(n) == Store.IdOf(a))))
                {
                    actor["enabledState"] = Shapes.Number(Shapes.Get(sent, "action")) == 3 ? 2 : 1; // ActorBulkOperationAction.Disable: ActorEnabledState Disabled, else Enabled
                    if (Shapes.Number(Shapes.Get(sent, "action")) == 6) // EnableWithConsent
                        store.Merge(actor, new JsonObject { ["modelUpdates"] = new JsonArray(new JsonObject { ["modelType"] = "ChangePreferredCommunicationUpdate", ["isConsentReceived"] = true }) });
                }
                one = store.Keep(key, sent);
                (one["operationId"], one["state"]) = (Store.IdOf(one), 2); // BulkOperationState.Completed
                break;
            case "create":
                one = store.Keep(key, sent, items: shapes.ItemsOf(service));
                // A stock item sent (a transfer entry's) names the entity's product, variant and instance ("productId": the kept product).
                if (one["stockItem"] is JsonObject stockItem) foreach (var (name, value) in stockItem) one[name] ??= value?.DeepClone();
                if (shapes.StateOf(service, "") is { } initial) one[initial.Name] ??= initial.Value;
                foreach (var (name, value) in shapes.OtherStatesOf(service)) one[name] ??= value;
                // An attachment kept by its "ownerId" is asked for by its owner's id ("purchaseInvoiceId"; an inventory
                // attachment's by its owner kind's: "productId", "productInstanceId").
                if (service.EndsWith("Attachment") && one["ownerId"] is { } owner)
                    one[service != "inventoryAttachment" ? service[..^"Attachment".Length] + "Id" : Shapes.Number(one["ownerKind"]) == 2 ? "productInstanceId" : "productId"] ??= owner.DeepClone();
                // An invoice made of another ("originalInvoiceId") is its credit note.
                if (Shapes.Number(Shapes.Get(sent, "originalInvoiceId")) is not null) one["isCreditNote"] = true;
                // An order made from a quote ("salesOrderQuoteId") accepts it, and the quote's other revisions read so.
                if (Shapes.Number(Shapes.Get(sent, "salesOrderQuoteId")) is { } acceptedId && store.Find(module + "/salesOrderQuote", acceptedId) is { } accepted
                    && shapes.StateOf("salesOrderQuote", "accept") is { } acceptedState && shapes.StateOf("salesOrderQuote", "otherRevisionAccepted") is { } otherAccepted)
                {
                    var original = Shapes.Number(accepted["originalQuoteId"]) ?? acceptedId;
                    foreach (var revision in store.All(module + "/salesOrderQuote").Where(q => Store.IdOf(q) == original || Shapes.Number(q["originalQuoteId"]) == original))
                        revision[otherAccepted.Name] = otherAccepted.Value;
                    accepted[acceptedState.Name] = acceptedState.Value;
                }
                // "…BasedOn<Other>" takes what the other entity it names holds of its read model (a receipt the order's
                // supplier and unit), but not when it was made ("createdInfo": its own, Store.Stamp), and its lines, each
                // referring to the other's line; lines to be counted (where counting processes the entity: a receipt's)
                // come without any of the other's quantities (ordered, delivered, invoiced): nothing received yet.
                if (operation.Split("BasedOn") is [_, var other] && shapes.ItemsOf(service) is { } lines && shapes.ItemsOf(Shapes.Camel(other)) is { } otherLines
                    && Store.RequestedId(sent, Shapes.Camel(other)) is { } otherId && store.Referenced(other, otherId) is { } source && source[otherLines] is JsonArray copied)
                {
                    foreach (var (name, value) in source.Where(p => p.Key != "createdInfo" && store.Reads(service, p.Key)))
                        one[name] ??= value?.DeepClone();
                    foreach (var line in copied.OfType<JsonObject>().Select(l => (JsonObject)l.DeepClone()))
                    {
                        if (shapes.StateOf(service, "process") is not null)
                            foreach (var quantity in line.Select(p => p.Key).Where(k => k.EndsWith("quantity", StringComparison.OrdinalIgnoreCase)).ToList()) line.Remove(quantity);
                        line[Shapes.Camel(other) + "ItemReference"] = new JsonObject
                            { [Shapes.Camel(other) + "Id"] = otherId, [Shapes.Camel(other) + "Identifier"] = source["identifier"]?.DeepClone(), [Shapes.Camel(other) + "ItemId"] = line["id"]?.DeepClone() };
                        store.AddLine(one, lines, line);
                    }
                }
                break;
            // A quote's revisions are the quotes that name it their original (a copy "asRevision"), and the quote itself.
            case "get" when operation == "getSalesOrderQuoteRevisions":
                var quoteId = Shapes.Number(Shapes.Get(sent, "quoteId"));
                many = store.All(key).Where(q => Store.IdOf(q) == quoteId || Shapes.Number(q["originalQuoteId"]) == quoteId).ToList();
                break;
            // A purchase invoice's or recurring template's log is what it kept of each change (below).
            case "get" when operation is "getPurchaseInvoiceAuditLogs" or "getRecurringAppendixTemplateAuditLogsPage":
                many = store.All(key + "AuditLog").Where(log => Shapes.Number(log["hostRecordId"]) == Shapes.Number(Shapes.Get(sent, "hostEntityId"))).ToList();
                break;
            // A sales order's sub-orders are those that name it their parent; a look-up (a parent's choices) finds the
            // customer's ("customerId": the order's "customer.actorId") orders holding the pattern, but those it excludes.
            case "get" when operation == "getSalesOrdersByParent":
                many = store.All(key).Where(o => Shapes.Number(o["parent"]?["salesOrderId"]) == id).ToList();
                break;
            case "get" when operation == "lookupSalesOrders":
                many = store.Filter(key, new JsonObject { ["customerActorId"] = Shapes.Unwrap(Shapes.Get(sent, "customerId"))?.DeepClone(),
                        ["searchPattern"] = Shapes.Get(sent, "pattern")?.DeepClone(), ["salesOrderStates"] = Shapes.Get(sent, "states")?.DeepClone(),
                        ["idsToExclude"] = Shapes.Get(sent, "idsToExclude")?.DeepClone() })
                    .Take(Shapes.Number(Shapes.Get(sent, "maxOptions")) ?? int.MaxValue).ToList();
                break;
            // The bulk invoicing candidates are the orders marked for it (markSalesOrderSupportBulkInvoicing) and not yet
            // invoiced, one candidate per customer: its first order the main one.
            case "get" when operation == "getBulkInvoicingCandidates":
                one = new JsonObject { ["candidates"] = new JsonArray(store.All(module + "/salesOrder")
                    .Where(o => o["supportBulkInvoicing"] is JsonValue marked && (bool)marked && Shapes.Number(o["invoiceState"]) != 3 && Shapes.Number(o["customer"]?["actorId"]) is not null)
                    .GroupBy(o => Shapes.Number(o["customer"]!["actorId"])).Select(group => (JsonNode)new JsonObject
                    {
                        ["customer"] = new JsonObject { ["id"] = group.Key, ["displayValue"] = group.First()["customer"]!["fullName"]?.DeepClone() },
                        ["mainOrder"] = group.First().DeepClone(), ["otherOrders"] = new JsonArray(group.Skip(1).Select(o => o.DeepClone()).ToArray()),
                    }).ToArray()) };
                break;
            // The requisitions of a bulk invoicing are done when asked (Completed, 2), each naming its invoice.
            case "get" when operation.StartsWith("getBulkInvoiceSalesOrdersRequisitions"):
                var asked = (Shapes.Unwrap(Shapes.Get(sent, "requisitionIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                many = store.All(key).Where(r => asked.Contains(Store.IdOf(r))).ToList();
                if (operation.EndsWith("States"))
                    return new JsonArray(many.Select(r => (JsonNode)new JsonObject { ["resultCode"] = 0, ["key"] = Store.IdOf(r), ["value"] = r["state"]?.DeepClone() }).ToArray());
                break;
            // A lent-out sale's (SaleState OnLoan) sheet is its receipt under the heading "Udlånsseddel"; another sale has none.
            case "get" when operation == "getGeneratedSaleLendOutSheet":
                var lent = store.Find("pos/sale", Shapes.Number(Shapes.Get(sent, "saleId")) ?? 0) is { } loan && Shapes.Number(loan["state"]) == 11 ? loan : null;
                return shapes.Answer(type, new JsonObject { ["receipt"] = lent is null ? null : string.Join("\n", ["<c><b>Udlånsseddel</b>", .. Mails.ReceiptLines(lent)]) }, null);
            // The incomplete notification actions of the units asked, by their type: how many, and when the last came;
            // marking types completed completes theirs.
            case "get" when operation == "getIncompleteNotificationsSummary":
                return shapes.Answer(type, new JsonObject { ["notificationActionGroups"] = new JsonArray(Incomplete(store, sent).GroupBy(it => (string?)it["notificationActionType"]?["systemName"])
                    .Select(group => (JsonNode)new JsonObject { ["notificationActionType"] = group.First()["notificationActionType"]?.DeepClone(), ["totalIncompleteNotificationsCount"] = group.Count(),
                        ["lastNotifiedAt"] = group.Max(it => Shapes.Time(it["notificationActiveSinceDate"])) }).ToArray()) }, null);
            case "step" when operation == "markNotificationActionsCompleted":
                var completedTypes = (Shapes.Unwrap(Shapes.Get(sent, "notificationActionTypeSystemNames")) as JsonArray ?? []).Select(it => (string?)it).ToHashSet();
                foreach (var action in Incomplete(store, sent).Where(it => completedTypes.Contains((string?)it["notificationActionType"]?["systemName"]))) action["isCompleted"] = true;
                return shapes.Answer(type, null, null);
            case "get" when operation == "getRevenueBudgetSummary":
                return shapes.Answer(type, Revenue(store, sent), null);
            // A money amount converted by the newest rate kept for the currency (DKK for 100 of it), else none found.
            case "get" when operation is "getMoneyAmountConvertedToDefaultCurrency" or "getMoneyAmountConvertedToForeignCurrency":
                var rate = Amounts.Number(store.All("accounting/exchangeRate").Where(r => Shapes.Number(r["currency"]?["id"]) == Shapes.Number(Shapes.Get(sent, "foreignCurrencyId")))
                    .MaxBy(r => Shapes.Time(r["fromDate"]))?["rate"]);
                var money = Amounts.Number(Shapes.Get(sent, "amount"));
                return shapes.Answer(type, rate == 0 ? new JsonObject { ["resultCode"] = 2 } : new JsonObject { ["resultCode"] = 1, ["exchangeRate"] = rate, // ConvertMoneyAmountResultCode
                    ["convertedAmount"] = Math.Round(operation.EndsWith("DefaultCurrency") ? money * rate / 100 : money * 100 / rate, 2) }, null);
            // The exchange rate of a currency on a date is the newest kept for it from on or before the date, else none found.
            case "get" when operation == "getExchangeRateForDate":
                return shapes.Answer(type, store.All("accounting/exchangeRate").Where(r => Shapes.Number(r["currency"]?["id"]) == Shapes.Number(Shapes.Get(sent, "foreignCurrencyId"))
                    && Shapes.Time(r["fromDate"]) <= Shapes.Time(Shapes.Get(sent, "date"))).MaxBy(r => Shapes.Time(r["fromDate"])), null);
            // A customer's loyalty points are what its actor keeps (as the customer list reads them), and its booked balance that
            // (Balance) with its booked entries; the sales passed on change them (Settlements).
            case "get" when operation == "getLoyaltyPoints":
                return Amounts.Number(store.Find("actors/actor", Shapes.Number(Shapes.Get(sent, "customerActorId")) ?? 0)?["financialDataRecord"]?["loyaltyPointsCount"]);
            case "get" when operation == "getActorAmount":
                var booked = Balance(store, Shapes.Number(Shapes.Get(sent, "actorId")) ?? 0);
                return shapes.Answer(type, new JsonObject { ["bookedAmount"] = booked, ["totalAmount"] = booked }, null);
            // A draft's movements are those of the accounts that show them in drafts (all, else those its lines name): what is
            // booked on each (primo), what its lines put on it (an account's amount, a contra account's the other way) and both.
            case "get" when operation == "getAccountsMovements":
                var draftLines = store.All("accounting/draftEntry").Where(l => Shapes.Number(l["draftId"]) == Shapes.Number(Shapes.Get(sent, "draftId"))).ToList();
                decimal On(IEnumerable<JsonObject> kept, string name, int? account) => kept.Where(e => Shapes.Number(e[name]) == account).Sum(e => Amounts.Number(e["amount"]));
                return shapes.Answer(type, new JsonObject { ["movements"] = new JsonArray(store.All("accounting/financialAccount").Select(a => (Account: a, Id: Store.IdOf(a)))
                    .Where(a => Shapes.Flag(a.Account["showMovementsInDrafts"]) && (Shapes.Flag(Shapes.Get(sent, "allAccounts")) || draftLines.Any(l => Shapes.Number(l["accountId"]) == a.Id || Shapes.Number(l["contraAccountId"]) == a.Id)))
                    .Select(a => (Number: a.Account["number"], Primo: On(store.All("accounting/financialEntry"), "financialAccountId", a.Id), Moved: On(draftLines, "accountId", a.Id) - On(draftLines, "contraAccountId", a.Id)))
                    .Select(a => (JsonNode)new JsonObject { ["accountNumber"] = a.Number?.DeepClone(), ["primoAmount"] = a.Primo, ["movementsAmount"] = a.Moved, ["ultimoAmount"] = a.Primo + a.Moved }).ToArray()) }, null);
            // An action code's contra account settings for a line name the code (no accounts are kept), so a line takes it.
            case "get" when operation == "getContraAccountSettings":
                return shapes.Answer(type, new JsonObject { ["isSuccess"] = true, ["contraAccountSettings"] = new JsonObject { ["actionCodeId"] = Shapes.Get(sent, "actionCodeId")?.DeepClone() } }, null);
            // A step on several entities ("ids": archiveActors, unarchiveActors) sets or clears (un…) the flags its name names on each.
            case null when Shapes.Unwrap(Shapes.Get(sent, "ids")) is JsonArray several && shapes.FlagsOf(service, operation).ToList() is { Count: > 0 } flags:
                foreach (var entity in store.All(key).Where(e => several.Any(n => Shapes.Number(n) == Store.IdOf(e))))
                    SetFlags(entity, flags, operation.StartsWith("un"));
                break;
            // An actor disabled or enabled reads so (its enabledState), a deletion reverted reads not deleted, and one merged into
            // another ("fromId" into "toId") reads deleted, what it has on account (its booked entries and their settlements, what it
            // put on its account at the register) the other's.
            case null when operation is "disableActor" or "enableActor" && one is not null:
                one["enabledState"] = operation == "enableActor" ? 1 : 2; // ActorEnabledState Enabled, Disabled
                break;
            case null when operation == "revertActorDeletion" && one is not null:
                one["isDeleted"] = false;
                break;
            case null when operation == "mergeActor" && store.Find(key, Shapes.Number(Shapes.Get(sent, "fromId")) ?? 0) is { } merged:
                (merged["isDeleted"], merged["mergedIntoActorId"]) = (true, Shapes.Get(sent, "toId")?.DeepClone());
                foreach (var entry in new[] { "accounting/financialEntry", "accounting/entrySettlement" }.SelectMany(store.All).Where(e => Shapes.Number(e["actorId"]) == Store.IdOf(merged)))
                    entry["actorId"] = Shapes.Get(sent, "toId")?.DeepClone();
                if (store.Find(key, Shapes.Number(Shapes.Get(sent, "toId")) ?? 0) is { } target && merged["accountingDataRecord"] is JsonObject onAccount)
                    ((target["accountingDataRecord"] ??= new JsonObject())!["accountingTotalBookedAmount"], onAccount["accountingTotalBookedAmount"]) =
                        (Amounts.Number(target["accountingDataRecord"]!["accountingTotalBookedAmount"]) + Amounts.Number(onAccount["accountingTotalBookedAmount"]), 0);
                break;
            // An SMS resent (by its provider id, "externalId") is kept again as a resend of it.
            case null when operation == "resendSmsMessage" && store.All(key).FirstOrDefault(m => Shapes.Number(m["externalId"]) == Shapes.Number(Shapes.Get(sent, "externalId"))) is { } original:
                var resent = store.Keep(key, Without(original, "id", "identifier", "createdInfo", "createdAt", "createdBy", "updatedInfo", "externalId"));
                (resent["originalSmsMessageLogId"], resent["externalId"]) = (Store.IdOf(original), Store.IdOf(resent));
                Store.Stamp(resent, true, store.SignedIn);
                break;
            // An agent initialized (initAgent: a register) is kept as a profile of its own, which the answer names with its
            // workstation and instance.
            case null when operation == "initAgent":
                one = store.Keep(key, Without(sent, "modelType"));
                (one["profileId"], one["workstationId"], one["instanceId"]) = (Store.IdOf(one), Store.IdOf(one), Guid.NewGuid().ToString("N"));
                break;
            // Exchange labels generated are kept, as many as each model asks, each numbered from 100001 by its id (its kind and
            // creation as the page entry's "exchangeLabel", no sale yet), and answered per model.
            case null when operation == "generateExchangeLabels":
                var generated = (Shapes.Get(sent, "models") as JsonArray ?? []).OfType<JsonObject>().Select(model => new JsonArray(Enumerable.Range(0, Shapes.Number(model["quantity"]) ?? 0).Select(_ =>
                {
                    var label = store.Keep(key, []);
                    (label["numericIdentifier"], label["identifier"]) = (100000 + Store.IdOf(label), (100000 + Store.IdOf(label)).ToString());
                    label["exchangeLabel"] = new JsonObject { ["id"] = Store.IdOf(label), ["identifier"] = label["identifier"]!.DeepClone(), ["numericIdentifier"] = label["numericIdentifier"]!.DeepClone(),
                        ["kind"] = model["kind"]?.DeepClone(), ["quantity"] = 1, ["agentProfileId"] = Shapes.Get(sent, "agentProfileId")?.DeepClone() };
                    Store.Stamp((JsonObject)label["exchangeLabel"]!, true, store.SignedIn);
                    return (JsonNode?)label.DeepClone();
                }).ToArray())).ToList();
                return shapes.Answer(type, new JsonObject { ["generatedCount"] = generated.Sum(labels => labels.Count),
                    ["items"] = new JsonArray(generated.Select(labels => (JsonNode?)new JsonObject { ["exchangeLabels"] = labels }).ToArray()) }, null);
            // A product's variants are those it keeps ("variants": Sodavand's Cola and Appelsin), and a variant changed is changed there.
            case "get" when operation == "getProductVariants":
                many = (store.Referenced("product", Shapes.Number(Shapes.Get(sent, "productId")) ?? 0)?["variants"] as JsonArray ?? []).OfType<JsonObject>().ToList();
                break;
            case "update" when operation == "updateProductVariant":
                one = store.All(module + "/product").SelectMany(p => p["variants"] as JsonArray ?? []).OfType<JsonObject>().FirstOrDefault(v => Store.IdOf(v) == id);
                if (one is not null) store.Merge(one, sent);
                break;
            // An order or sale completed reads so (its state Completed); an order not yet invoiced is invoiced first (as
            // createInvoiceBasedOnSalesOrder), and its flow answers success with its invoice.
            case null when operation is "completeSalesOrder" or "completeSale" && one is not null && shapes.StateOf(service, operation) is { } completed:
                if (service == "salesOrder" && Shapes.Number(one["invoiceState"]) != 3) Respond(store, shapes, module, service, "createInvoiceBasedOnSalesOrder", sent, null);
                one[completed.Name] = completed.Value;
                Store.Stamp(one, false, store.SignedIn);
                return shapes.Answer(type, new JsonObject { ["code"] = 1, ["invoiceId"] = one["invoiceId"]?.DeepClone() }, null); // CompleteSalesOrderFlowResultCode.Success
            // A preprinted exchange label filled is activated on the date sent.
            case null when operation == "fillExchangeLabel" && one is { } label && label["exchangeLabel"] is JsonObject filled:
                filled["activationDate"] = Shapes.Unwrap(Shapes.Get(sent, "activationDate"))?.DeepClone() ?? DateTimeOffset.Now;
                break;
            // No discount limit is kept, so no line exceeds one.
            case null when operation == "areLimitsExceeded":
                return shapes.Answer(type, new JsonObject { ["lines"] = new JsonArray((Shapes.Unwrap(Shapes.Get(sent, "calculationLines")) as JsonArray ?? []).OfType<JsonObject>()
                    .Select(line => (JsonNode)new JsonObject { ["productId"] = line["productId"]?.DeepClone(), ["isLimitExceeded"] = false }).ToArray()) }, null);
            // What only another side does (a bank's, an accounting system's, a payment provider's) is refused.
            case null when operation is "triggerAiiaAccountUpdate" or "importAiiaAccountingToDraft" or "capturePayment" or "captureSalesOrderPayment"
                or "transferSalesOrderPaymentToInvoice" || operation.StartsWith("exportBookingOperationEntriesTo"):
                throw new RefusedException(0, $"Sapera kan ikke udføre {operation} her: tjenesten bag findes ikke"); // ErrorCode.InternalError
            // The units a user can reach are those its data names ("organizationalUnitIds"; none named: all).
            case "get" when operation == "getAccessibleOrganizationalUnits" && (store.Find("security/user", store.SignedIn ?? 0)?["organizationalUnitIds"]) is JsonArray reached:
                many = store.Filter(key, sent).Where(unit => reached.Any(r => Shapes.Number(r) == Store.IdOf(unit))).ToList();
                break;
            // An invoice's subscriptions and rentals: none is kept (not the invoice itself, which its id finds).
            case "get" when operation is "getInvoiceCustomerSubscriptions" or "getInvoiceInstanceRentals":
                many = [];
                break;
            case "get" when id is null || !Shapes.NamesOne(type):
                // A uniqueness check asks whether any other entity holds the value.
                if (operation.Contains("Unique"))
                    return store.Filter(key, Without(sent, "id", "entityId")).All(e => Store.IdOf(e) == id);
                // The financial accounts are every unit's (Ledger.Setup): an account asked for at a unit is found.
                many = store.Filter(key, key == "accounting/financialAccount" ? Without(sent, "organizationalUnitId") : sent);
                // Sales orders asked by their readiness ("readinessStatuses") are those of it (SalesOrderSteps.Readiness).
                if (key == "financial/salesOrder" && Shapes.Unwrap(Shapes.Get(sent, "readinessStatuses")) is JsonArray readiness)
                    many = many.Where(order => readiness.Any(r => Shapes.Number(r) == SalesOrderSteps.Readiness(order))).ToList();
                if (key == "actors/actor") (one, many) = (one is null ? null : Actors.Read(one), many.Select(Actors.Read).ToList());
                foreach (var actor in key == "actors/actor" ? many : []) (actor["accountingDataRecord"] ??= new JsonObject())!["accountingTotalBookedAmount"] = Balance(store, Store.IdOf(actor) ?? 0);
                if (key == "inventory/product") (one, many) = (one is null ? null : Products.Read(store, one, sent), many.Select(product => Products.Read(store, product, sent)).ToList());
                if (key == "financial/salesOrder") (one, many) = (one is null ? null : Calendar.Read(store, one), many.Select(order => Calendar.Read(store, order)).ToList());
                // A transfer draft's info counts the entries that name it (a transfer takes those it names).
                if (operation == "getAllStockTransferDrafts") many = many.Select(draft => new JsonObject { ["draft"] = draft.DeepClone(),
                    ["draftEntriesCount"] = store.All("inventory/stockTransfer").Count(e => Shapes.Number(e["stockTransferDraftId"]) == Store.IdOf(draft)) }).ToList();
                // A stock draft's info counts the unbooked entries that name it (a sent count's lines).
                if (operation == "getAllStockDraftsInfo") many = many.Select(draft => { var info = Without(draft);
                    info["stockDraftEntriesCount"] = store.All("inventory/stockDraftEntry").Count(e => Shapes.Number(e["stockDraftId"]) == Store.IdOf(draft) && e["isBooked"] is null); return info; }).ToList();
                // A user's look-up (an EntityDescriptor) names the user: those whose name holds the pattern.
                if (operation == "lookupUsers") many = many.Where(user => ((string?)user["displayName"])?.Contains((string?)Shapes.Get(sent, "pattern") ?? "", StringComparison.OrdinalIgnoreCase) == true)
                    .Select(user => new JsonObject { ["id"] = user["id"]?.DeepClone(), ["displayValue"] = user["displayName"]?.DeepClone() }).ToList();
                // A posting draft's info counts its lines.
                if (operation == "getAllDraftsInfo") many = many.Select(draft => new JsonObject { ["draft"] = draft.DeepClone(),
                    ["draftEntriesCount"] = store.All("accounting/draftEntry").Count(e => Shapes.Number(e["draftId"]) == Store.IdOf(draft)) }).ToList();
                // Keyed results of what the store keeps none of (a calculation) answer each key sent.
                if (many.Count == 0 && Shapes.IsKeyedList(type) && sent.Select(p => Shapes.Unwrap(p.Value)).OfType<JsonArray>().FirstOrDefault() is { } keys)
                    many = keys.OfType<JsonObject>().ToList();
                (found, many) = (many.Count, Page(many, sent));
                break;
            case "get" when one is null && Shapes.NamesOne(type):
                throw new RefusedException(NotExists, $"{key} keeps no {id}");
            // "copy…" keeps a copy of the quote sent ("quoteId") with its lines, each a new line, as a new quote; a copy
            // "asRevision" is a revision that names the quote as its original. It answers the copy's id.
            case "copy" when store.Find(key, Shapes.Number(Shapes.Get(sent, "quoteId")) ?? 0) is { } quote && shapes.ItemsOf(service) is { } quoteItems:
                one = Copy(store, shapes, key, service, quote, quoteItems, line => line, "originalQuoteId");
                if (Shapes.Unwrap(Shapes.Get(sent, "asRevision")) is JsonValue asRevision && (bool)asRevision) one["originalQuoteId"] = Store.IdOf(quote);
                Store.Stamp(one, true, store.SignedIn);
                return shapes.Answer(type, new JsonObject { ["quoteId"] = Store.IdOf(one) }, null);
            // A setting value is kept by its category, name and level ("levelId"; one kept without a level is the tenant's,
            // set on any), a Set<Kind>SettingValueModelUpdate's value as its "<kind>Value"; a reset removes a level's own.
            case "update" or null when operation is "setSettingValue" or "resetSettingValue":
                var (settingCategory, settingName, settingLevel) = (Shapes.Unwrap(Shapes.Get(sent, "categorySystemName")), Shapes.Unwrap(Shapes.Get(sent, "settingSystemName")), Shapes.Unwrap(Shapes.Get(sent, "levelId")));
                one = store.All(key).FirstOrDefault(s => (string?)s["categorySystemName"] == (string?)settingCategory && (string?)s["systemName"] == (string?)settingName
                    && (s["levelId"] is null || s["levelId"]!.ToJsonString() == settingLevel?.ToJsonString()));
                if (operation == "resetSettingValue")
                {
                    if (one?["levelId"] is not null) store.Remove(key, [one]);
                    return shapes.Answer(type, null, null);
                }
                one ??= store.Keep(key, new JsonObject { ["categorySystemName"] = settingCategory?.DeepClone(), ["systemName"] = settingName?.DeepClone(), ["levelId"] = settingLevel?.DeepClone() });
                foreach (var update in (Shapes.Get(sent, "modelUpdates") as JsonArray ?? []).OfType<JsonObject>())
                    if (Regex.Match((string?)update["modelType"] ?? "", @"^Set(\w+)SettingValueModelUpdate$") is { Success: true } valueKind)
                        one[Shapes.Camel(valueKind.Groups[1].Value) + "Value"] = Shapes.Unwrap(update["value"])?.DeepClone();
                break;
            // "copy…" of another entity keeps a copy of the one it names, its lines (its "…Items", else the "…Lines" it keeps: a recurring
            // template's) each a new line (nothing of them dispatched, invoiced or in stock, without serial numbers), in its first states, neither
            // delivered nor promised, with the values of its own fields sent (a template's name, "displayName"), made now, and answers the copy's
            // id and reference (a CopySalesOrderResult's "salesOrder").
            case "copy" when one is not null && (shapes.ItemsOf(service) ?? one.Select(p => p.Key).FirstOrDefault(k => Shapes.Boundary(k, "lines"))) is { } copiedLines:
                one = Copy(store, shapes, key, service, one, copiedLines, line => Without(line, "uuid", "dispatchedQuantity", "invoicedQuantity", "deliveredQuantity", "deliveries", "instanceDrafts"), "state", "accountingAppendixNumber", service + "Id", "deliveredAt", "promisedCompletionDate");
                foreach (var (name, value) in sent.Where(p => one.ContainsKey(p.Key) && Shapes.Unwrap(p.Value) is JsonValue).ToList()) one[name] = Shapes.Unwrap(value)!.DeepClone();
                Store.Stamp(one, true, store.SignedIn);
                return shapes.Answer(type, new JsonObject { ["id"] = Store.IdOf(one), [service] = new JsonObject { ["id"] = Store.IdOf(one), ["identifier"] = one["identifier"]?.DeepClone() } }, null);
            case "update":
                // Without an id it is the service's one settings entity.
                if (id is null) one = store.All(key).FirstOrDefault() ?? store.Keep(key, new JsonObject());
                if (one is not null) store.Merge(one, sent, shapes.ItemsOf(service));
                // Counted lines (a line's quantity saved, or a line added with one) process a new entity (Draft) whose states know
                // Processed and InStock (a receipt; not a purchase invoice).
                if (one?["state"] is JsonValue draft && (long)draft == shapes.StateOf(service, "")?.Value && shapes.StateOf(service, "process") is { } processed
                    && shapes.StateOf(service, "inStock") is not null
                    && (Shapes.Get(sent, "modelUpdates") as JsonArray ?? []).OfType<JsonObject>().Any(u => u.ContainsKey("quantity")
                        && (u.ContainsKey("itemId") || (string?)u["modelType"] is { } added && (added.StartsWith("Create") || added.StartsWith("Add")) && added.Contains("Item"))))
                    one[processed.Name] = processed.Value;
                break;
            case "step" when one is not null:
                store.Merge(one, sent, shapes.ItemsOf(service));
                // "mark<Service><Flag>" sets a flag the read model has ("supportBulkInvoicing" of markSalesOrderSupportBulkInvoicing).
                if (operation.StartsWith("mark") && Shapes.Camel(operation.Replace("mark" + char.ToUpperInvariant(service[0]) + service[1..], "")) is { Length: > 0 } marked && store.Reads(service, marked))
                    one[marked] = true;
                // It sets the flags its name names ("mark…Sold" the "soldAt" time, "discard…" "isDiscarded" and "discardedAt"), or clears them (undo).
                SetFlags(one, shapes.FlagsOf(service, operation), undo);
                if (undo) break;
                // Taken out of stock, an entity goes back to its first state (a receipt a Draft, to be counted again).
                var fromStock = operation.EndsWith("FromStock");
                if (shapes.StateOf(service, fromStock ? "" : operation) is { } state)
                {
                    // Put in stock, a receipt not in stock delivers its lines' quantities to the purchase order lines they
                    // name; taken out of stock, a receipt in stock takes them back.
                    if (operation.EndsWith("Stock") && shapes.StateOf(service, "inStock") is { } inStock && (Amounts.Number(one[inStock.Name]) == inStock.Value) == fromStock)
                    {
                        var received = one[shapes.ItemsOf(service) ?? ""] as JsonArray ?? [];
                        Deliver(store, received, fromStock ? -1 : 1);
                        // and its lines' quantities enter the stock of its unit (taken out: leave it).
                        foreach (var line in received.OfType<JsonObject>())
                            Stock.Enter(store, Shapes.Number(line["inventoryItemData"]?["productId"]) ?? 0, Shapes.Number(one["organizationalUnitId"]) ?? 0, (fromStock ? -1 : 1) * Amounts.Number(line["quantity"]),
                                line["price"] is null ? null : Amounts.Number(line["price"]), "PurchaseDelivery", (string?)one["identifier"]);
                    }
                    one[state.Name] = state.Value;
                }
                // Booked, an invoice is dated (today, where it has no date) and falls due by the days of its payment term (the one
                // it keeps, else the store's), which it then names.
                if (service == "invoice" && operation.StartsWith("book") && (one["paymentTerm"] as JsonObject ?? store.All("accounting/paymentTerm").FirstOrDefault()) is { } term)
                {
                    one["invoiceDate"] ??= DateTimeOffset.Now;
                    one["paymentDueDate"] ??= Shapes.Time(one["invoiceDate"])?.AddDays((double)Amounts.Number(term["paymentDueDays"]));
                    one["paymentTerm"] ??= new JsonObject { ["identifier"] = term["identifier"]?.DeepClone(), ["paymentDueDays"] = term["paymentDueDays"]?.DeepClone(), ["isRunningMonth"] = term["isRunningMonth"]?.DeepClone() };
                }
                break;
            // An actor deleted is marked so (revertActorDeletion takes it back), as the client reads its deletion.
            case "delete" when key == "actors/actor" && one is not null:
                one["isDeleted"] = true;
                break;
            // A relation removed leaves the "relations" of the actor that keeps it (a customer's contact person).
            case "delete" when operation == "removeActorRelation":
                foreach (var relations in store.All("actors/actor").Select(a => a["relations"]).OfType<JsonArray>())
                    relations.Remove(relations.OfType<JsonObject>().FirstOrDefault(r => Store.IdOf(r) == id));
                break;
            case "delete":
                var ids = Shapes.Unwrap(Shapes.Get(sent, "ids")) is JsonArray list ? list.OfType<JsonValue>().Select(v => v.TryGetValue<int>(out var n) ? n : (int?)null).ToHashSet() : [];
                store.Remove(key, one is not null ? [one] : store.All(key).Where(e => ids.Contains(Store.IdOf(e))));
                break;
            case "clear" when one is not null:
                // Clearing an entity (a stock draft) removes what the module keeps that names it (its entries' "stockDraftId"), its booked lines kept.
                store.RemoveNaming(module, service, Store.IdOf(one)!.Value);
                break;
            // Bulk invoicing makes one invoice of each group of orders sent, as createInvoiceBasedOnSalesOrder does of its main
            // order, with the other orders' lines added (each invoiced by it too); each group is a requisition, done at once.
            case null when operation == "bulkInvoiceSalesOrders":
                var requisitions = new JsonArray();
                foreach (var group in (Shapes.Unwrap(Shapes.Get(sent, "salesOrders")) as JsonArray ?? []).OfType<JsonObject>())
                {
                    var main = Shapes.Number(group["mainSalesOrderId"]) ?? 0;
                    var based = Respond(store, shapes, module, "salesOrder", "createInvoiceBasedOnSalesOrder", new JsonObject { ["salesOrderId"] = main }, null);
                    if (store.Find(module + "/invoice", Shapes.Number(based?["id"]) ?? 0) is not { } bulk || shapes.ItemsOf("invoice") is not { } invoiceItems) continue;
                    foreach (var also in (Shapes.Unwrap(group["otherSalesOrderIds"]) as JsonArray ?? []).Select(o => store.Find(module + "/salesOrder", Shapes.Number(o) ?? 0)).OfType<JsonObject>())
                    {
                        foreach (var line in (also["salesOrderItems"] as JsonArray ?? []).OfType<JsonObject>().Select(l => (JsonObject)l.DeepClone()))
                        {
                            line["salesOrderItemReference"] = new JsonObject { ["salesOrderId"] = Store.IdOf(also), ["salesOrderIdentifier"] = also["identifier"]?.DeepClone(), ["salesOrderItemId"] = line["id"]?.DeepClone() };
                            store.AddLine(bulk, invoiceItems, line);
                        }
                        (also["invoiceId"], also["invoiceState"]) = (Store.IdOf(bulk), 3); // SalesOrderInvoiceState.FullyInvoiced
                    }
                    Amounts.Total(store, "invoice", invoiceItems, bulk);
                    requisitions.Add(Store.IdOf(store.Keep(key, new JsonObject { ["mainSalesOrderId"] = main, ["state"] = 2, // BackgroundWorkerRequisitionState.Completed
                        ["generatedInvoice"] = new JsonObject { ["id"] = Store.IdOf(bulk), ["identifier"] = bulk["identifier"]?.DeepClone() } })));
                }
                one = new JsonObject { ["kind"] = 1, ["queuedRequisitionIds"] = requisitions }; // BulkInvoiceResultKind.RequisitionsQueued
                break;
            // A payment link generated for an invoice (for what remains of it) or a sales order (for the amount sent) is kept as
            // its active link.
            case null when operation is "generateInvoicePaymentLink" or "generateSalesOrderPaymentLink" && operation[8..^"PaymentLink".Length] is var linkedType
                && store.Find($"{module}/{Shapes.Camel(linkedType)}", Shapes.Number(Shapes.Get(sent, Shapes.Camel(linkedType) + "Id")) ?? 0) is { } linked:
                one = store.Keep(key, new JsonObject { ["relatedEntityId"] = Store.IdOf(linked), ["relatedEntityTypeSystemName"] = "Financial." + linkedType,
                    ["relatedEntityIdentifier"] = linked["identifier"]?.DeepClone(), ["paymentAmount"] = (Shapes.Unwrap(Shapes.Get(sent, "paymentAmount")) ?? linked["remainingAmount"])?.DeepClone(),
                    ["linkState"] = 1, ["url"] = $"/pay/{Guid.NewGuid()}" });
                Store.Stamp(one, true, store.SignedIn);
                break;
            default:
                // An operation that keeps nothing answers from what it was sent.
                one ??= Without(sent, "modelType");
                break;
        }
        // A created or updated actor keeps its text as it reads (Actors.Read), for a search to find it by.
        if (key == "actors/actor" && kind is "create" or "update" && one is not null) one["actorText"] = Actors.Read(one)["actorText"]?.DeepClone();
        // A sales order keeps the parent order it is given ("parentSalesOrder") as it reads it ("parent"), not as the order
        // that a created order's result names.
        if (key == "financial/salesOrder" && one is not null && one.TryGetPropertyValue("parentSalesOrder", out var parent) && one.Remove("parentSalesOrder"))
            one["parent"] = parent;
        // A sales order's lines with the claim action code are its claims.
        if (key == "financial/salesOrder" && kind is "create" or "update" && one is not null) Claims(store, one);
        // A created or changed task keeps when it came to a done state (Calendar.Completed).
        if (key == "scheduling/calendarTask" && kind is "create" or "update" && one is not null) Calendar.Completed(store, one);
        // A posting draft's line changed names the appendix of its number and reads as the entry type of its kind, as one made does (Store.Keep).
        if (key == "accounting/draftEntry" && kind == "update" && one is not null) Ledger.NameLine(store, one);
        // A recurring template made or changed names its next date (Ledger.Next), as one run or skipped does.
        if (key == "accounting/recurringAppendix" && kind is "create" or "update" && one is not null)
            one["nextOccurrenceDate"] = Ledger.Next(store, new JsonObject { ["recurringAppendixTemplateId"] = Store.IdOf(one) })?.ToString("yyyy-MM-ddT00:00:00");
        // An invoice or purchase invoice booked is booked in the books (Ledger.Book).
        if (key is "financial/invoice" or "financial/purchaseInvoice" && kind == "step" && operation.StartsWith("book") && one is not null) Ledger.Book(store, one, service == "purchaseInvoice");
        // What a create made, or an update or step changed, keeps when.
        if (kind is "create" or "update" or "step" && one is not null && store.Find(key, Store.IdOf(one) ?? 0) == one)
            Store.Stamp(one, made, store.SignedIn);
        if (file is not null && one is not null && Store.IdOf(one) is { } fileId)
            store.KeepFile(key, fileId, file);
        if (one is not null && shapes.ItemsOf(service) is { } priced) Amounts.Total(store, service, priced, one);
        // A purchase invoice or recurring template made or changed keeps a log of it (its Ændringslog): who, when, and each field that it
        // changed, its values before and after as kept (JSON); each of its lines made, changed or removed keeps its own (the line's type and id).
        if (Logged.TryGetValue(key, out var logged) && kind is "create" or "update" or "step" && one is not null && store.Find(key, Store.IdOf(one) ?? 0) == one)
        {
            void Log(string typeName, int? recordId, JsonObject? was, JsonObject? now)
            {
                var changed = (was is null || now is null ? new JsonObject() : now).Where(p => p.Key is not ("updatedInfo" or "purchaseInvoiceId" or "itemId" or "lineId") && !IsLines(p.Value) && p.Value?.ToJsonString() != was![p.Key]?.ToJsonString())
                    .Select(p => (JsonNode)new JsonObject { ["columnName"] = p.Key, ["originalValue"] = was![p.Key]?.ToJsonString(AsWritten), ["newValue"] = p.Value?.ToJsonString(AsWritten) }).ToArray();
                if (was is null || now is null || changed.Length > 0) // (a change of its lines alone is logged as theirs)
                    store.Keep(key + "AuditLog", new JsonObject { ["hostRecordId"] = Store.IdOf(one), ["typeName"] = typeName, ["hostTypeName"] = logged, ["recordId"] = recordId,
                        ["kind"] = was is null ? 1 : now is null ? 3 : 2, ["by"] = store.SignedIn, ["at"] = Store.Now, ["entries"] = new JsonArray(changed) }); // AuditLogKind Added, Deleted, Updated
            }
            static bool IsLines(JsonNode? value) => value is JsonArray lines && lines.All(l => l is JsonObject);
            JsonObject? Line(JsonNode? lines, int? id) => (lines as JsonArray)?.OfType<JsonObject>().FirstOrDefault(l => Store.IdOf(l) == id);
            Log(logged, null, made ? null : before, one);
            foreach (var (name, lines) in one.Where(p => !made && IsLines(p.Value)).ToList())
                foreach (var lineId in lines!.AsArray().Concat(before?[name] as JsonArray ?? []).Select(l => Store.IdOf((JsonObject)l!)).Distinct())
                    if (Line(before?[name], lineId) is var was && Line(lines, lineId) is var now && now?.ToJsonString() != was?.ToJsonString())
                        Log(char.ToUpperInvariant(name[0]) + name[1..^1], lineId, was, now);
        }
        return shapes.Answer(type, one, many, found);
    }

    /// <summary>An actor's booked balance: what its actor keeps (put on its account at the register) and its booked entries.</summary>
    private static decimal Balance(Store store, int actorId) =>
        Amounts.Number(store.Find("actors/actor", actorId)?["accountingDataRecord"]?["accountingTotalBookedAmount"])
        + store.All("accounting/financialEntry").Where(e => Shapes.Number(e["actorId"]) == actorId).Sum(e => Amounts.Number(e["amount"]));

    /// <summary>The kept notification actions not completed of the units sent ("organizationalUnitIds").</summary>
    private static List<JsonObject> Incomplete(Store store, JsonObject sent)
    {
        var units = (Shapes.Unwrap(Shapes.Get(sent, "organizationalUnitIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
        return store.All("appBuilder/notificationAction").Where(it => (bool?)it["isCompleted"] != true && units.Contains(Shapes.Number(it["organizationalUnitId"]))).ToList();
    }

    /// <summary>A copy of <paramref name="source"/> kept under <paramref name="key"/> without its id, identifier, times, what was paid of it, the
    /// fields <paramref name="dropped"/> and its lines (<paramref name="items"/>), which it gets again each as a new line
    /// (<paramref name="line"/> of the source's), in the service's first states (Shapes.StateOf, Shapes.OtherStatesOf).</summary>
    private static JsonObject Copy(Store store, Shapes shapes, string key, string service, JsonObject source, string items, Func<JsonObject, JsonObject> line, params string[] dropped)
    {
        var copy = store.Keep(key, Without(source, ["id", "identifier", "createdInfo", "createdAt", "updatedInfo", "paidAmount", .. dropped, items]));
        foreach (var each in (source[items] as JsonArray ?? []).OfType<JsonObject>()) store.AddLine(copy, items, line(each));
        if (shapes.StateOf(service, "") is { } first) copy[first.Name] = first.Value;
        foreach (var (name, value) in shapes.OtherStatesOf(service)) copy[name] = value;
        return copy;
    }

    /// <summary>Sets the <paramref name="flags"/> of <paramref name="entity"/> (a bool true, a time now), or clears them (<paramref name="undo"/>).</summary>
    private static void SetFlags(JsonObject entity, IEnumerable<PropertyInfo> flags, bool undo)
    {
        foreach (var flag in flags)
            entity[Shapes.Camel(flag.Name)] = flag.PropertyType == typeof(bool) ? !undo : undo ? null : DateTimeOffset.Now;
    }

    /// <summary>A day's revenue summary ("date"): of the units asked ("stockOuIds"), the completed sales that the sync server
    /// passed on (their own total, not the invoices they paid) and, where its "revenueSources" has Invoice, the invoices
    /// booked (by their date), on that day and in its month and year up to it, each against the budget kept for the units
    /// ("pos/revenueBudget": a "dailyAmount" each day) and the same days a year before, with their DG %: what their lines
    /// took without VAT less their products' cost prices (and those of a sold line's supplements), of what they took.</summary>
    private static JsonObject Revenue(Store store, JsonObject sent)
    {
        var date = Shapes.Time(Shapes.Get(sent, "date")) ?? DateTimeOffset.Now;
        var units = (Shapes.Unwrap(Shapes.Get(sent, "stockOuIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
        var sources = Shapes.Number(Shapes.Get(sent, "revenueSources")) ?? 1; // RevenueSources: PosSale 1, Invoice 2
        int Sign(JsonObject line) => line["isReturn"] is JsonValue returned && (bool)returned ? -1 : 1;
        decimal CostPrice(JsonNode? product) => Amounts.Number(store.Referenced("product", Shapes.Number(product) ?? 0)?["costPrice"]);
        decimal Cost(JsonNode? lines) => (lines as JsonArray ?? []).OfType<JsonObject>().Sum(line => Sign(line) * Amounts.Number(line["quantity"])
            * (CostPrice(line["productId"] ?? line["inventoryItemData"]?["productId"]) + (line["supplements"] as JsonArray ?? []).Sum(it => Amounts.Number(it?["Quantity"]) * CostPrice(it?["ProductId"]))));
        var sales = store.All("pos/sale").Where(sale => (sources & 1) != 0 && Shapes.Number(sale["state"]) == 3 && units.Contains(Shapes.Number(sale["organizationalUnitId"])))
            .Select(sale => (Day: Shapes.Time(sale["transactionDate"])?.ToOffset(date.Offset).Date, Amount: Amounts.Number(sale["totalWithDiscount"]), Cost: Cost(sale["lines"]),
                Net: (sale["lines"] as JsonArray ?? []).OfType<JsonObject>().Sum(line => Sign(line) * (Amounts.Number(line["amount"]) - Amounts.Number(line["globalDiscountPart"])) * 100 / (100 + Amounts.Number(line["vatRate"])))))
            .Concat(store.All("financial/invoice").Where(invoice => (sources & 2) != 0 && Shapes.Number(invoice["state"]) is not (1 or 5) && units.Contains(Shapes.Number(invoice["organizationalUnitId"]))) // Draft, Discarded
                .Select(invoice => (Day: Shapes.Time(invoice["invoiceDate"])?.ToOffset(date.Offset).Date, Amount: Amounts.Number(invoice["totalAmount"]), Cost: Cost(invoice["invoiceItems"]),
                    Net: Amounts.Number(invoice["totalAmountWithoutVat"])))).ToList();
        var budget = store.All("pos/revenueBudget").Where(it => units.Contains(Shapes.Number(it["organizationalUnitId"]))).Sum(it => Amounts.Number(it["dailyAmount"]));
        JsonObject Item(DateTime from)
        {
            var period = sales.Where(sale => sale.Day >= from && sale.Day <= date.Date).ToList();
            return new()
            {
                ["actualAmount"] = period.Sum(sale => sale.Amount),
                ["budgetAmount"] = budget * ((date.Date - from).Days + 1),
                ["previousIntervalActualAmount"] = sales.Where(sale => sale.Day >= from.AddYears(-1) && sale.Day <= date.Date.AddYears(-1)).Sum(sale => sale.Amount),
                ["dgInPercent"] = period.Sum(sale => sale.Net) is not 0 and var net ? Math.Round((net - period.Sum(sale => sale.Cost)) * 100 / net, 2) : 0,
            };
        }
        return new JsonObject { ["date"] = date, ["previousYearDate"] = date.AddYears(-1), ["currentDaySummaryItem"] = Item(date.Date),
            ["monthToCurrentDaySummaryItem"] = Item(new DateTime(date.Year, date.Month, 1)), ["yearToCurrentDaySummaryItem"] = Item(new DateTime(date.Year, 1, 1)) };
    }

    /// <summary>Adds each line's quantity (taken <paramref name="times"/>: -1 takes it back) to the delivered quantity of the
    /// purchase order line that it names ("purchaseOrderItemReference"), and sets that order's delivery state from its
    /// lines: fully delivered when each has its quantity, partly when any has some, else none.</summary>
    internal static void Deliver(Store store, JsonArray lines, int times)
    {
        foreach (var line in lines.OfType<JsonObject>())
            if (line["purchaseOrderItemReference"] is JsonObject reference && store.Referenced("purchaseOrder", Shapes.Number(reference["purchaseOrderId"]) ?? 0) is { } order
                && order["purchaseOrderItems"] is JsonArray items && items.OfType<JsonObject>().FirstOrDefault(i => Store.IdOf(i) == Shapes.Number(reference["purchaseOrderItemId"])) is { } item)
            {
                item["deliveredQuantity"] = Amounts.Number(item["deliveredQuantity"]) + times * Amounts.Number(line["quantity"]);
                order["deliveryState"] = items.OfType<JsonObject>().All(i => Amounts.Number(i["deliveredQuantity"]) >= Amounts.Number(i["quantity"])) ? 3 // FullyDelivered
                    : items.OfType<JsonObject>().Any(i => Amounts.Number(i["deliveredQuantity"]) > 0) ? 2 : 1; // PartlyDelivered, None
            }
    }

    /// <summary>Keeps a claim of <paramref name="order"/> (open) for each of its lines whose action code is a claim's (account
    /// mode Claim), once, and drops those of lines without it.</summary>
    private static void Claims(Store store, JsonObject order)
    {
        const int Claim = 7, Open = 1; // ActionCodeAccountMode.Claim, SalesOrderClaimState.Open
        var claimed = (order["salesOrderItems"] as JsonArray ?? []).OfType<JsonObject>().Where(line => store.Find("financial/actionCode",
            Shapes.Number(line["contraAccountSettings"]?["actionCodeId"]) ?? 0) is { } code && Shapes.Number(code["accountMode"]) == Claim).ToList();
        var claims = store.All("financial/salesOrderClaim").Where(c => Shapes.Number(c["salesOrderId"]) == Store.IdOf(order)).ToList();
        store.Remove("financial/salesOrderClaim", claims.Where(c => claimed.All(line => Store.IdOf(line) != Shapes.Number(c["salesOrderItemId"]))));
        foreach (var line in claimed.Where(line => claims.All(c => Shapes.Number(c["salesOrderItemId"]) != Store.IdOf(line))))
            Store.Stamp(store.Keep("financial/salesOrderClaim", new JsonObject { ["salesOrderId"] = Store.IdOf(order), ["salesOrderItemId"] = Store.IdOf(line), ["state"] = Open,
                ["itemDisplayName"] = line["inventoryItemData"]?["displayName"]?.DeepClone() ?? line["text"]?.DeepClone(), ["quantity"] = line["quantity"]?.DeepClone() }), true, store.SignedIn);
    }

    /// <summary>A batch runs the command of each sequence sent as its operation (a CreateStockDraftEntryCommand is
    /// stockDraftEntry/createStockDraftEntry of the batch's module) and answers each with that command's Response.</summary>
    private static JsonArray Batch(Store store, Shapes shapes, string module, JsonObject sent) =>
        new((Shapes.Get(sent, "commandSequences") as JsonArray ?? []).OfType<JsonObject>().Select(sequence =>
        {
            var command = sequence.Select(p => p.Value).OfType<JsonObject>().First(c => ((string?)c["modelType"])?.EndsWith("Command") == true);
            var operation = Shapes.Camel(((string)command["modelType"]!)[..^"Command".Length]);
            var service = Shapes.Camel(operation.TrimStart("abcdefghijklmnopqrstuvwxyz".ToCharArray()));
            var value = Respond(store, shapes, module, service, operation, command, null);
            return (JsonNode)new JsonObject
            {
                ["primaryCommandResponse"] = new JsonObject
                {
                    ["modelType"] = $"Response<{ModelType(shapes.Of(service, operation))}>",
                    ["errorOrValue"] = value is null ? new JsonObject() : new JsonObject { ["value"] = value },
                },
                ["dependentCommandsRunStatus"] = 0,
            };
        }).ToArray());

    /// <summary>The agent hub (`/signalr`) that a register connects to as an agent; the server's pushes to it are not rebuilt.</summary>
    public sealed class AgentHub : Microsoft.AspNetCore.SignalR.Hub;

    /// <summary>The name the client's JSON gives a type ("KeyedResult&lt;Int32, Actor&gt;").</summary>
    private static string ModelType(Type? type) => type is null ? "Unit"
        : type.IsGenericType ? $"{type.Name.Split('`')[0]}<{string.Join(", ", type.GetGenericArguments().Select(ModelType))}>" : type.Name;

    /// <summary>The window of <paramref name="found"/>, in the order it asks (Store.Sorted), that a page request names: "offset" and "count".</summary>
    public static List<JsonObject> Page(List<JsonObject> found, JsonObject sent)
    {
        var sorted = Store.Sorted(found, sent);
        return Shapes.Number(Shapes.Get(sent, "count")) is > 0 and var count ? sorted.Skip(Shapes.Number(Shapes.Get(sent, "offset")) ?? 0).Take(count).ToList() : sorted;
    }

    public static JsonObject Without(JsonObject sent, params string[] names) =>
        new(sent.Where(p => !names.Contains(p.Key)).Select(p => KeyValuePair.Create(p.Key, p.Value?.DeepClone())));

    private static async Task<(JsonObject Sent, Store.KeptFile? File)> ReadAsync(HttpRequest request)
    {
        if (!request.HasFormContentType)
        {
            var text = await new StreamReader(request.Body).ReadToEndAsync();
            return (text.Length == 0 ? [] : JsonNode.Parse(text) as JsonObject ?? throw new JsonException("The body is not a JSON object"), null);
        }
        var form = await request.ReadFormAsync();
        var sent = new JsonObject();
        foreach (var (name, value) in form)
            sent[Shapes.Camel(name.Trim('"'))] = Scalar(value.ToString());
        if (form.Files.FirstOrDefault() is not { } upload) return (sent, null);
        using var content = new MemoryStream();
        await upload.CopyToAsync(content);
        sent["fileLength"] = upload.Length;
        return (sent, new Store.KeptFile(content.ToArray(), upload.FileName,
            string.IsNullOrEmpty(upload.ContentType) ? "application/octet-stream" : upload.ContentType));
    }

    /// <summary>A form or query value: a number or a bool when it reads as one.</summary>
    private static JsonNode Scalar(string value) =>
        int.TryParse(value, out var number) ? number : bool.TryParse(value, out var flag) ? flag : value;

    private static IResult Envelope(JsonNode? value) =>
        Json(new JsonObject { ["errorOrValue"] = value is null ? new JsonObject() : new JsonObject { ["value"] = value } });

    private static IResult Fail(int code, string message) =>
        Json(new JsonObject { ["errorOrValue"] = new JsonObject { ["error"] = new JsonObject { ["errorCode"] = code, ["message"] = message, ["data"] = "" } } });

    private static IResult Json(JsonNode body) => Results.Text(body.ToJsonString(), "application/json");

    /// <summary>Every request, one JSON line each: time, method, path (with the query), body (a password masked).</summary>
    private sealed class RequestLog
    {
        public RequestLog(string? path)
        {
            Path = path;
            if (path is null) return;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path)!);
            File.WriteAllText(path, "");
        }

        public string? Path { get; }

        public void Write(HttpContext http, JsonObject? body)
        {
            if (Path is null) return;
            var logged = body?.DeepClone() as JsonObject;
            if (logged?.ContainsKey("password") == true) logged["password"] = "***";
            var line = new JsonObject
            {
                ["time"] = DateTimeOffset.Now, ["method"] = http.Request.Method,
                ["path"] = (http.Request.Path + http.Request.QueryString).ToString(), ["body"] = logged,
            };
            lock (this) File.AppendAllText(Path, line.ToJsonString() + Environment.NewLine);
        }
    }
}
