// Stand-in for the Qualara server (the gateway the service clients post to; not in this repo and not rebuilt).
// It answers POST {base}/api/{module}/{service}/{operation} (JSON, or multipart/form-data for uploads) as HTTP 200 with
// the Response<T> envelope {"errorOrValue":{"value":…}} or {"errorOrValue":{"error":{"errorCode":N,…}}}, and the
// downloads GET {base}/api/{module}/{service}/{operation}/?{query}. Login and the current user come from Accounts;
// every other route works on what the Store keeps, by the operation's prefix (a batch's commands each so); a receipt
// put in stock delivers to its purchase order's lines (taken out of stock, it takes that back and is a draft again),
// and a stock transfer takes the entries it names from their draft. Every request but those that Settlements and
// Reports answer goes to a JSON-lines file.
// Settings (appsettings.json, or --Gateway:Name=value): Data (tenant and kept entities, users among them),
// RequestLog, Clients (a folder searched for the service-client assemblies), TokenMinutes, SmtpHost and SmtpPort (where
// Mails sends); paths are relative to the program's folder.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class GatewayApp
{
    private const int NotExists = 5, JsonDeserializationError = 14; // ErrorCode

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
        }
        var accounts = new Accounts(store, (string?)data?["tenant"] ?? "", TimeSpan.FromMinutes(settings.GetValue("TokenMinutes", 60)));
        var shapes = new Shapes(PathOf("Clients")) { Referenced = store.Referenced };
        store.UnitsOf = shapes.UnitsOf;
        store.Reads = (service, name) => shapes.ReadModel(service)?.GetProperty(name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance) is not null;
        var log = new RequestLog(PathOf("RequestLog"));
        var mails = new Mails(settings["SmtpHost"], settings.GetValue("SmtpPort", 25), shapes);
        var gate = new object();

        var app = builder.Build();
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
                        : Actors.Answers(route[^2], route[^1]) ? Actors.Answer(store, route[^1], sent)
                        : MyDay.Answers(route[^2], route[^1]) ? MyDay.Answer(store, shapes, sent)
                        : Instances.Answers(route[^2], route[^1]) ? Instances.Answer(store, shapes, route[^2], route[^1], sent)
                        : Products.Answers(route[^2], route[^1]) ? Products.Answer(store, shapes, route[^2], route[^1], sent)
                        : Calendar.Answers(route[^2], route[^1]) ? Calendar.Answer(store, shapes, route[^1], sent)
                        : Mails.Answers(route[^1], sent) ? mails.Answer(store, route[^1], sent)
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
        // and the sale service's returned lines (Settlements) from its sales.
        var key = operation is "createStockTransfer" or "getStockTransferOperationPage" ? $"{module}/stockTransferOperation"
            : operation == "getSaleReturnItemsPage" ? $"{module}/saleReturnItem" : $"{module}/{service}";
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
        var made = one is null;
        switch (kind)
        {
            // An invoice made from a sales order is an invoice based on the order (its customer and lines), which the order
            // then names ("invoiceId": its related invoice) and is invoiced by (all of it).
            case "create" when operation == "createInvoiceBasedOnSalesOrder" && one is not null:
                var invoice = Respond(store, shapes, module, "invoice", operation, sent, null) as JsonObject;
                (one["invoiceId"], one["invoiceState"]) = (invoice?["id"]?.DeepClone(), 3); // SalesOrderInvoiceState.FullyInvoiced
                return invoice;
            // "add … to <service>" names the entity: what it sent becomes a line of it.
            case "create" when one is not null && shapes.ItemsOf(service) is { } items:
                store.AddLine(one, items, sent);
                // An added product's line takes the kept product's name, number and cost, and its current price.
                if (Shapes.Unwrap(Shapes.Get(sent, "product")) is JsonObject described && Store.RequestedId(described, "product") is { } productId
                    && store.Referenced("product", productId) is { } product && one[items] is JsonArray { Count: > 0 } added)
                {
                    var fields = product["product"] as JsonObject ?? product;
                    added[^1]!["inventoryItemData"] = new JsonObject { ["productId"] = productId, ["displayName"] = fields["displayName"]?.DeepClone(),
                        ["productIdentifier"] = fields["identifier"]?.DeepClone(), ["costPrice"] = fields["costPrice"]?.DeepClone() };
                    added[^1]!["price"] = Products.Price(store, product)?.DeepClone();
                }
                break;
            // "<service>Sources" (an appendix's stock draft entries) are kept each as an entity of the service, with the
            // ids its other source names (the appendix's stockDraftId); the answer refers to each.
            case "create" when Shapes.Get(sent, service + "Sources") is JsonArray sources:
                var head = sent.Select(p => Shapes.Unwrap(p.Value)).OfType<JsonObject>().FirstOrDefault() ?? [];
                one = new JsonObject { ["references"] = new JsonArray(sources.OfType<JsonObject>().Select(source =>
                {
                    var entry = store.Keep(key, source);
                    foreach (var (name, value) in head.Where(p => p.Key.EndsWith("Id"))) entry[name] ??= Shapes.Unwrap(value)?.DeepClone();
                    return (JsonNode)new JsonObject { ["id"] = Store.IdOf(entry) };
                }).ToArray()) };
                break;
            // A transfer keeps its draft and the draft's entries that it names, which leave the draft for it.
            case "create" when operation == "createStockTransfer" && Shapes.Unwrap(Shapes.Get(sent, "criteria")) is JsonObject criteria:
                var entryIds = (Shapes.Unwrap(criteria["entryIds"]) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                var moved = store.All($"{module}/{service}").Where(e => entryIds.Contains(Store.IdOf(e)) && Shapes.Number(e["stockTransferDraftId"]) == Shapes.Number(criteria["stockTransferDraftId"])).ToList();
                store.Remove($"{module}/{service}", moved);
                one = store.Keep(key, new JsonObject { ["stockTransferDraftId"] = criteria["stockTransferDraftId"]?.DeepClone(),
                    ["isClickAndCollect"] = Shapes.Unwrap(Shapes.Get(sent, "isClickAndCollect"))?.DeepClone(), ["entries"] = new JsonArray(moved.ToArray<JsonNode>()) });
                break;
            case "create":
                one = store.Keep(key, sent, items: shapes.ItemsOf(service));
                // A stock item sent (a transfer entry's) names the entity's product, variant and instance ("productId": the kept product).
                if (one["stockItem"] is JsonObject stockItem) foreach (var (name, value) in stockItem) one[name] ??= value?.DeepClone();
                if (shapes.StateOf(service, "") is { } initial) one[initial.Name] ??= initial.Value;
                foreach (var (name, value) in shapes.OtherStatesOf(service)) one[name] ??= value;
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
            // An invoice's subscriptions and rentals: none is kept (not the invoice itself, which its id finds).
            case "get" when operation is "getInvoiceCustomerSubscriptions" or "getInvoiceInstanceRentals":
                many = [];
                break;
            case "get" when id is null || !Shapes.NamesOne(type):
                // A uniqueness check asks whether any other entity holds the value.
                if (operation.Contains("Unique"))
                    return store.Filter(key, Without(sent, "id", "entityId")).All(e => Store.IdOf(e) == id);
                many = store.Filter(key, sent);
                if (key == "actors/actor") (one, many) = (one is null ? null : Actors.Read(one), many.Select(Actors.Read).ToList());
                if (key == "inventory/product") (one, many) = (one is null ? null : Products.Read(store, one, sent), many.Select(product => Products.Read(store, product, sent)).ToList());
                if (key == "financial/salesOrder") (one, many) = (one is null ? null : Calendar.Read(store, one), many.Select(order => Calendar.Read(store, order)).ToList());
                // A transfer draft's info counts the entries that name it (a transfer takes those it names).
                if (operation == "getAllStockTransferDrafts") many = many.Select(draft => new JsonObject { ["draft"] = draft.DeepClone(),
                    ["draftEntriesCount"] = store.All("inventory/stockTransfer").Count(e => Shapes.Number(e["stockTransferDraftId"]) == Store.IdOf(draft)) }).ToList();
                // A user's look-up (an EntityDescriptor) names the user: those whose name holds the pattern.
                if (operation == "lookupUsers") many = many.Where(user => ((string?)user["displayName"])?.Contains((string?)Shapes.Get(sent, "pattern") ?? "", StringComparison.OrdinalIgnoreCase) == true)
                    .Select(user => new JsonObject { ["id"] = user["id"]?.DeepClone(), ["displayValue"] = user["displayName"]?.DeepClone() }).ToList();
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
                one = store.Keep(key, Without(quote, "id", "identifier", "createdInfo", "createdAt", "updatedInfo", "originalQuoteId", quoteItems));
                foreach (var line in (quote[quoteItems] as JsonArray ?? []).OfType<JsonObject>()) store.AddLine(one, quoteItems, line);
                if (shapes.StateOf(service, "") is { } start) one[start.Name] = start.Value;
                if (Shapes.Unwrap(Shapes.Get(sent, "asRevision")) is JsonValue asRevision && (bool)asRevision) one["originalQuoteId"] = Store.IdOf(quote);
                Store.Stamp(one, true, store.SignedIn);
                return shapes.Answer(type, new JsonObject { ["quoteId"] = Store.IdOf(one) }, null);
            case "update":
                // Without an id it is the service's one settings entity.
                if (id is null) one = store.All(key).FirstOrDefault() ?? store.Keep(key, new JsonObject());
                if (one is not null) store.Merge(one, sent, shapes.ItemsOf(service));
                // Counted lines (a line's quantity saved) process a new entity (Draft) whose states know Processed (a receipt).
                if (one?["state"] is JsonValue draft && (long)draft == shapes.StateOf(service, "")?.Value && shapes.StateOf(service, "process") is { } processed
                    && (Shapes.Get(sent, "modelUpdates") as JsonArray ?? []).OfType<JsonObject>().Any(u => u.ContainsKey("itemId") && u.ContainsKey("quantity")))
                    one[processed.Name] = processed.Value;
                break;
            case "step" when one is not null:
                store.Merge(one, sent, shapes.ItemsOf(service));
                // Taken out of stock, an entity goes back to its first state (a receipt a Draft, to be counted again).
                var fromStock = operation.EndsWith("FromStock");
                if (shapes.StateOf(service, fromStock ? "" : operation) is { } state)
                {
                    // Put in stock, a receipt not in stock delivers its lines' quantities to the purchase order lines they
                    // name; taken out of stock, a receipt in stock takes them back.
                    if (operation.EndsWith("Stock") && shapes.StateOf(service, "inStock") is { } inStock && (Amounts.Number(one[inStock.Name]) == inStock.Value) == fromStock)
                        Deliver(store, one[shapes.ItemsOf(service) ?? ""] as JsonArray ?? [], fromStock ? -1 : 1);
                    one[state.Name] = state.Value;
                }
                break;
            case "delete":
                var ids = Shapes.Unwrap(Shapes.Get(sent, "ids")) is JsonArray list ? list.OfType<JsonValue>().Select(v => v.TryGetValue<int>(out var n) ? n : (int?)null).ToHashSet() : [];
                store.Remove(key, one is not null ? [one] : store.All(key).Where(e => ids.Contains(Store.IdOf(e))));
                break;
            case "clear" when one is not null:
                // Clearing an entity (a stock draft) removes what the module keeps that names it (its entries' "stockDraftId").
                store.RemoveNaming(module, service, Store.IdOf(one)!.Value);
                break;
            // A message to actors is kept with a session of its own, sent to each kept actor its filter finds: what
            // checkSendMessageToActorRequisitions reads back by the session.
            case null when operation == "sendMessageToActors":
                var sentTo = store.Filter("actors/actor", Shapes.Unwrap(Shapes.Get(sent, "actorsFilter")) as JsonObject ?? []).Count;
                one = store.Keep(key, new JsonObject { ["message"] = Without(sent, "modelType") });
                (one["sessionId"], one["actorsCount"], one["sentCount"], one["totalCount"]) = (Guid.NewGuid().ToString(), sentTo, sentTo, sentTo);
                break;
            // A payment link generated for an invoice is kept as the invoice's active link for what remains of it.
            case null when operation == "generateInvoicePaymentLink" && store.Find(module + "/invoice", Shapes.Number(Shapes.Get(sent, "invoiceId")) ?? 0) is { } linked:
                one = store.Keep(key, new JsonObject { ["relatedEntityId"] = Store.IdOf(linked), ["relatedEntityTypeSystemName"] = "Financial.Invoice",
                    ["relatedEntityIdentifier"] = linked["identifier"]?.DeepClone(), ["paymentAmount"] = linked["remainingAmount"]?.DeepClone(), ["linkState"] = 1, ["url"] = $"/pay/{Guid.NewGuid()}" });
                Store.Stamp(one, true, store.SignedIn);
                break;
            default:
                // An operation that keeps nothing answers from what it was sent.
                one ??= Without(sent, "modelType");
                break;
        }
        // A created or updated actor keeps its text as it reads (Actors.Read), for a search to find it by.
        if (key == "actors/actor" && kind is "create" or "update" && one is not null) one["actorText"] = Actors.Read(one)["actorText"]?.DeepClone();
        // A created or changed task keeps when it came to a done state (Calendar.Completed).
        if (key == "scheduling/calendarTask" && kind is "create" or "update" && one is not null) Calendar.Completed(store, one);
        // What a create made, or an update or step changed, keeps when.
        if (kind is "create" or "update" or "step" && one is not null && store.Find(key, Store.IdOf(one) ?? 0) == one)
            Store.Stamp(one, made, store.SignedIn);
        if (file is not null && one is not null && Store.IdOf(one) is { } fileId)
            store.KeepFile(key, fileId, file);
        if (one is not null && shapes.ItemsOf(service) is { } priced) Amounts.Total(store, service, priced, one);
        return shapes.Answer(type, one, many, found);
    }

    /// <summary>Adds each line's quantity (taken <paramref name="times"/>: -1 takes it back) to the delivered quantity of the
    /// purchase order line that it names ("purchaseOrderItemReference"), and sets that order's delivery state from its
    /// lines: fully delivered when each has its quantity, partly when any has some, else none.</summary>
    private static void Deliver(Store store, JsonArray lines, int times)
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

    /// <summary>The name the client's JSON gives a type ("KeyedResult&lt;Int32, Actor&gt;").</summary>
    private static string ModelType(Type? type) => type is null ? "Unit"
        : type.IsGenericType ? $"{type.Name[..type.Name.IndexOf('`')]}<{string.Join(", ", type.GetGenericArguments().Select(ModelType))}>" : type.Name;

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
