// Stand-in for the sync server the point of sale talks to (POS_SYNC_SERVER; not in this repo and not rebuilt). It answers
// the routes of the Store's SyncClient, DeviceRegistrationClient, VoucherClient, VippsClient, DocumentClient,
// SupportClient and SelfServiceClient and of the App's setup (api/platforms, api/platform, api/stores) for the stores
// of its data file (its store and its other stores, each with the same catalog and its own registers, where it names them), also under the tenant prefix that SyncServerAddress.For puts in front; a catalog's products are
// those that the data file's platform (the Qualara server) keeps (see Current), else the file's, and its items the platform's unsold ones that the store owns. What devices send (outbox,
// registrations, vouchers, …) is kept in memory; GET api/stores/{s}/outbox reads the outbox back, and the file named by
// SyncServer:Outbox holds it too; new sales (with their store's unit and what the register reads of the server's sale,
// worked out from the document: see Sale), payouts (likewise: see Payout) and customers (the latter as actors, with the ids given here) go on
// to the Qualara server that the data file's platform names
// (POST {gatewayUrl}kept/{module}/{service}), and so do the gift cards and refund coupons sold or issued, and their uses
// (through its gift card and refund coupon services, which it reads a voucher back from before the register does). The guest page of a self-service offer (GET/POST /selfservice/{token})
// hands what the guest sends to the device. Settings
// (--SyncServer:Name=value): Data (the data file, default sample-store.json), Outbox (default received-outbox.json,
// empty for none), BlockSize (receipt numbers a block, default 10000; the device asks for the next block when fewer
// than 1000 are left); relative paths are taken from the program's folder.
// Access keys and user tokens are taken as they come; sales orders are the Qualara server's (SalesOrderRoutes), invoices
// its booked ones with something remaining; Vipps pays at once; the
// calendar feed's calendar is empty.
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Qualara.Stubs.SyncServer;

public static class SyncServerApp
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { WriteIndented = true };
    private const int BookedInvoice = 3; // InvoiceState.Booked
    private static readonly Regex TenantPrefix = new("^(/platforms/[^/]+)?/tenants/([^/]+)(?=/)");

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        if (builder.Configuration["urls"] is null) builder.WebHost.UseUrls("http://localhost:5299");
        var settings = builder.Configuration.GetSection("SyncServer");
        var dataPath = Path.GetFullPath(settings["Data"] ?? "sample-store.json", AppContext.BaseDirectory);
        var outboxPath = (settings["Outbox"] ?? "received-outbox.json") is { Length: > 0 } file ? Path.GetFullPath(file, AppContext.BaseDirectory) : null;
        // The store a request is for (api/stores/{s}): the data file's, or one of its other stores.
        var asked = new AsyncLocal<int?>();
        StoreData Data() => StoreData.Load(dataPath).For(asked.Value);

        var gate = new object();
        var vouchers = new Vouchers(Data().Vouchers, Data().Store.Id);
        var outbox = new[] { "sales", "payouts", "customers", "conversions" }.ToDictionary(it => it, _ => new Dictionary<string, JsonNode?>());
        var received = new List<Customer>();
        var links = new Dictionary<Guid, int>();
        var served = new HashSet<int>();
        var devices = new Dictionary<Guid, int>();
        var support = new HashSet<string>();
        var guests = new Dictionary<string, GuestPage>();
        var platform = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        long nextNumber = 1, vippsSales = 0, blockSize = settings.GetValue("BlockSize", 10_000L);

        var app = builder.Build();
        app.Logger.LogInformation("Sync server stand-in: store from {Data}; received documents go to {Outbox}", dataPath, outboxPath ?? "memory only");
        // An address with a tenant (…/platforms/{p}/tenants/{t}/api/…) reaches the same routes when it names the data file's tenant.
        app.Use((http, next) =>
        {
            var match = TenantPrefix.Match(http.Request.Path.Value ?? "");
            if (!match.Success) return next(http);
            if (Uri.UnescapeDataString(match.Groups[2].Value) != Data().Platform?.Tenant)
            {
                http.Response.StatusCode = StatusCodes.Status404NotFound;
                return Task.CompletedTask;
            }
            http.Request.PathBase = match.Value;
            http.Request.Path = http.Request.Path.Value![match.Length..];
            return next(http);
        });
        app.UseRouting();

        app.MapGet("api/ping", () => Results.Ok());
        app.MapGet("api/platforms", () => Data().Platform is { } platform ? [new { platform.Name, platform.GatewayUrl }] : Array.Empty<object>());
        app.MapGet("api/platform", () => Data().Platform is { } platform
            ? Results.Ok(new { platform.GatewayUrl, platform.Tenant, platform.LoginRequired }) : Results.NotFound());
        app.MapGet("api/stores", () =>
        {
            var data = Data();
            return data.OtherStores.Prepend(data.Store).Select(it => new { OrganizationalUnitId = it.Id, it.Name, CashRegisters = (it.CashRegisters ?? data.CashRegisters).Count(register => register.IsEnabled) });
        });

        // One calendar feed, whoever asks; its calendar has no events.
        object? feed = null;
        app.MapGet("api/calendar-feed", () => feed is null ? Results.NoContent() : Results.Ok(feed));
        app.MapPost("api/calendar-feed", (FeedRequest request) =>
            feed = new { Path = $"calendar/{Guid.NewGuid():N}.ics", CreatedAt = DateTimeOffset.Now, request.IncludeCustomers });
        app.MapDelete("api/calendar-feed", () =>
        {
            feed = null;
            return Results.Ok();
        });
        app.MapGet("calendar/{name}.ics", (string name) => Results.Text("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Qualara//Sync stand-in//DA\r\nEND:VCALENDAR\r\n", "text/calendar"));

        // Every other route is for one of the data file's stores (its other stores read the same catalog, with their own
        // stock); another store is not on this server.
        var store = app.MapGroup("api/stores/{s:int}").AddEndpointFilter(async (context, next) =>
            int.TryParse(context.HttpContext.Request.RouteValues["s"] as string, out var s) && Data().OtherStores.Prepend(Data().Store).Any(it => it.Id == s)
                ? await ((Func<Task<object?>>)(async () => { asked.Value = s; return await next(context); }))()
                : Results.Text($"Butik {context.HttpContext.Request.RouteValues["s"]} findes ikke på sync-serveren.", statusCode: StatusCodes.Status409Conflict));

        // The entries of a page (or list) that the Qualara server at the platform answers.
        async Task<IEnumerable<JsonObject>> Entries(PlatformInfo at, string route, JsonObject sent) => ((await (await platform.PostAsJsonAsync(new Uri(new Uri(at.GatewayUrl), route), sent))
            .Content.ReadFromJsonAsync<JsonObject>())?["errorOrValue"]?["value"] switch { JsonArray list => list, var value => value?["entries"] as JsonArray ?? [] }).OfType<JsonObject>();
        // The products as the Qualara server keeps them (changed in the back office or by the SyncTool, or made there; with their
        // category, variants, composed parts and whether each takes a serial-numbered item) in
        // place of the data file's of the same id, its customers' balance and points, its discounts, supplement sets, unsold items and settings;
        // without an answer from it, the data file's.
        async Task<StoreData> Current()
        {
            var data = Data();
            if (data.Platform is not { } at) return data;
            try
            {
                // Whether a product takes a serial-numbered item is in its product info (ProductInfo.IsInstanceRequired), not its page entry.
                var required = (await Entries(at, "api/inventory/product/getProductInfos", [])).Where(it => (bool?)it["isInstanceRequired"] == true).Select(it => (int)it["id"]!).ToHashSet();
                foreach (var entry in await Entries(at, "api/inventory/product/getProductPage", new JsonObject
                    { ["organizationalUnitPropertiesRequest"] = new JsonObject { ["organizationalUnitIds"] = new JsonArray(data.Store.Id) } }))
                {
                    // An entry without its product leaves the data file's.
                    if (entry["product"] is not JsonObject kept) continue;
                    var id = (int)kept["id"]!;
                    var own = data.Products.Find(it => it.Id == id);
                    data.Products.RemoveAll(it => it.Id == id);
                    data.Products.Add(new Product(id, (string)kept["displayName"]!, (string?)kept["identifier"], (int?)kept["categoryId"] ?? own?.CategoryId ?? 0,
                        (decimal?)entry["currentSalesPrice"]?["value"]?["salesPrice"], (decimal?)(entry["organizationalUnitProperties"]?["value"]?[0]?["overridableProperties"]?["value"]?["costPrice"]
                            ?? entry["overridableProperties"]?["value"]?["costPrice"]), (kept["barCodes"] as JsonArray ?? []).Select(it => (string)it!["code"]!).ToList(),
                        (decimal?)entry["organizationalUnitProperties"]?["value"]?[0]?["availability"]?["value"]?["availableCount"] ?? own?.Stock, own?.IsEnabled ?? true,
                        (int?)kept["useSupplementsMode"], (kept["supplementSets"] as JsonArray ?? []).Select(it => (int)it!["supplementSetId"]!).ToList(),
                        (kept["variants"] as JsonArray ?? []).Select(it => new Variant((int)it!["id"]!, (string?)it["displayName"], (string?)it["identifier"],
                            (it["barCodes"] as JsonArray ?? []).Select(code => (string)code!["code"]!).ToList())).ToList(),
                        (kept["composedProductItems"] as JsonArray ?? []).Select(it => new Part((int)it!["product"]!["id"]!, (int?)it["productVariant"]?["id"],
                            (decimal?)it["quantity"] ?? 1, (bool?)it["isPrintOnReceiptOrInvoiceNeeded"] ?? false)).ToList(), own?.MinStock, own?.MaxStock, required.Contains(id)));
                }
                // The data file's customers with the balance and loyalty points it keeps of them.
                foreach (var actor in await Entries(at, "api/actors/actor/getActorsPage", []))
                    if (data.Customers.FindIndex(it => it.Id == (int?)actor["id"]) is >= 0 and var customer)
                        data.Customers[customer] = data.Customers[customer] with { Balance = (decimal?)actor["accountingDataRecord"]?["accountingTotalBookedAmount"],
                            LoyaltyPoints = (int?)actor["financialDataRecord"]?["loyaltyPointsCount"] };
                // Its discounts, supplement sets and the store's serial-numbered items not sold (owned by its unit, as its Serienummervarer lists them; NotSold, as order lines ask).
                data.Discounts.AddRange((await Entries(at, "api/financial/discount/getDiscountsPage", [])).Select(it => it.Deserialize<Discount>(Json)!));
                data.SupplementSets.AddRange((await Entries(at, "api/inventory/productSupplementSet/getProductSupplementSetPage", [])).Select(it => it.Deserialize<SupplementSet>(Json)!));
                data.Instances.AddRange((await Entries(at, "api/inventory/productInstance/getProductInstancePage", new JsonObject { ["isSoldStates"] = new JsonArray(2),
                    ["currentOwnerActorIds"] = new JsonArray(data.Store.Id) })).Select(it => it.Deserialize<Instance>(Json)!));
                // Its settings, the tenant's and those of the store's unit (the screens' settings: "Vis start salg-skærmen"), after the file's.
                data.Settings.AddRange((await Entries(at, "api/appBuilder/settings/getAllSettingValues", [])).Where(it => it["levelId"] is not JsonObject level
                        || (string?)level["typeSystemName"] == "OrganizationalUnit" && (int?)level["id"] == data.Store.Id)
                    .Select(it => it["settingValue"]!).Select(it => new Setting((string)it["categorySystemName"]!, (string)it["systemName"]!, (string?)it["stringValue"], (int?)it["intValue"], (bool?)it["boolValue"], (decimal?)it["decimalValue"])));
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException)
            {
                app.Logger.LogWarning("The Qualara server at {Gateway} gave no products: {Error}", at.GatewayUrl, e.Message);
            }
            return data;
        }
        async Task<byte[]> Catalog(bool changes)
        {
            var data = await Current();
            lock (gate)
            {
                // A change file carries the whole store again, with the products it no longer has.
                var ids = data.Products.Select(it => it.Id).ToList();
                var deleted = changes ? served.Except(ids).ToList() : [];
                served.UnionWith(ids);
                return SnapshotBuilder.Build(data, received.ToList(), deleted);
            }
        }
        store.MapGet("snapshot", async () => Results.File(await Catalog(changes: false), "application/octet-stream"));
        store.MapGet("changes", async (string? since) => Results.File(await Catalog(changes: true), "application/octet-stream"));

        store.MapPost("outbox", async (Upload upload) =>
        {
            var receipt = new Dictionary<string, List<string>>();
            var forward = new Dictionary<string, JsonArray> { ["pos/sale"] = [], ["pos/payout"] = [], ["actors/actor"] = [], ["inventory/inventoryClaim"] = [] };
            // The products' names of the sales sent (only sales ask the Qualara server for them).
            var catalog = upload.Sales is { Count: > 0 } ? await Current() : Data();
            // The Qualara server's sales that returns name by their number alone (made from the register's own sale view).
            var originals = new Dictionary<string, JsonObject>();
            foreach (var number in (upload.Sales ?? []).SelectMany(it => (Parsed(it.Payload) as JsonObject)?["lines"] as JsonArray ?? []).Select(line => line?["returnOf"])
                         .Where(of => of?["SaperaSaleItemId"] is null).Select(of => (string?)of?["SaleNumber"]).OfType<string>().Distinct())
                if (await Pass("api/pos/sale/getSaleByIdentifier", new JsonObject { ["identifier"] = number }) is { } found && found["value"] is JsonObject sold) originals[number] = sold;
            lock (gate)
            {
                // Customers first, so that a sale sent with the customer it names finds the id the customer gets here.
                foreach (var (kind, documents) in new[] { ("customers", upload.Customers), ("sales", upload.Sales), ("payouts", upload.Payouts) })
                {
                    foreach (var document in documents ?? [])
                    {
                        // What is new goes on to the Qualara server, as the platform stores what its devices send.
                        if (kind != "customers" && !outbox[kind].ContainsKey(document.Id))
                            forward[kind == "sales" ? "pos/sale" : "pos/payout"].Add(kind == "sales" ? Sale(Parsed(document.Payload), catalog, received, links, originals) : Payout(Parsed(document.Payload), catalog));
                        // A sale's claimed lines (returned with a reason) are the store's inventory claims.
                        if (kind == "sales" && forward["pos/sale"].LastOrDefault() is JsonObject claimed && !outbox[kind].ContainsKey(document.Id))
                            foreach (var claim in Claims(claimed)) forward["inventory/inventoryClaim"].Add(claim);
                        outbox[kind][document.Id] = Parsed(document.Payload);
                        // A customer created on the device gets its id here, and is in the catalog from now on.
                        if (kind == "customers" && Guid.TryParse(document.Id, out var localId) && !links.ContainsKey(localId)
                            && StoreData.CustomerOf(document.Payload) is { } customer)
                        {
                            var id = Data().Customers.Concat(received).Select(it => it.Id ?? 0).DefaultIfEmpty(0).Max() + 1;
                            received.Add(customer with { Id = id });
                            links[localId] = id;
                            forward["actors/actor"].Add(Actor(customer with { Id = id }));
                        }
                    }
                    receipt[kind] = (documents ?? []).Select(it => it.Id).ToList();
                }
                Save();
                app.Logger.LogInformation("Outbox: {Sales} sales, {Payouts} payouts, {Customers} customers received",
                    receipt["sales"].Count, receipt["payouts"].Count, receipt["customers"].Count);
            }
            if (Data().Platform?.GatewayUrl is { } gateway)
                foreach (var (key, entities) in forward.Where(it => it.Value.Count > 0))
                    try { (await platform.PostAsJsonAsync(new Uri(new Uri(gateway), "kept/" + key), entities)).EnsureSuccessStatusCode(); }
                    catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
                    {
                        app.Logger.LogWarning("The Qualara server at {Gateway} did not take {Count} of {Key}: {Error}", gateway, entities.Count, key, e.Message);
                    }
            return receipt;
        });
        store.MapGet("outbox", () =>
        {
            lock (gate) return outbox.ToDictionary(it => it.Key, it => it.Value.Select(document => new { Id = document.Key, Payload = document.Value }).ToList());
        });
        store.MapPost("devicelog", async (HttpRequest request) =>
        {
            app.Logger.LogWarning("Device log:\n{Text}", await new StreamReader(request.Body).ReadToEndAsync());
            return Results.Ok();
        });
        store.MapGet("customers/links", () =>
        {
            lock (gate) return links.Select(it => new { LocalId = it.Key, ActorId = it.Value }).ToList();
        });
        store.MapGet("registers/{register:int}/imports", (int register) => new { Pending = 0, Failed = Array.Empty<object>() });

        object Block()
        {
            var start = nextNumber;
            nextNumber += blockSize;
            return new { Start = start, End = nextNumber - 1 };
        }
        store.MapPost("devices", (Registration registration) =>
        {
            if (Data().CashRegisters.All(it => it.Id != registration.CashRegisterId)) return Results.NotFound();
            lock (gate)
            {
                devices[registration.DeviceId] = registration.CashRegisterId;
                return Results.Ok(Block());
            }
        });
        store.MapPost("devices/{deviceId:guid}/blocks", (Guid deviceId) =>
        {
            lock (gate) return devices.ContainsKey(deviceId) ? Results.Ok(Block()) : Results.NotFound();
        });

        IResult Answer((Voucher? Voucher, string? Error) result) =>
            result.Error is null ? Results.Ok(result.Voucher) : Results.UnprocessableEntity(new { result.Error, result.Voucher });
        // The vouchers go on to the Qualara server as its gift cards and refund coupons (a voucher's number is its id there):
        // sold or issued, used and a use undone, a card's sale undone (discarded); what the server changed of one (a
        // withdraw or block made in the back office) is taken before the register reads or uses it.
        var withdrawn = new Dictionary<Guid, int>();
        async Task<JsonNode?> Pass(string path, JsonNode body)
        {
            if (Data().Platform?.GatewayUrl is not { } gateway) return null;
            try
            {
                var text = await (await platform.PostAsJsonAsync(new Uri(new Uri(gateway), path), body)).EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                return text.Length > 0 ? JsonNode.Parse(text)?["errorOrValue"]?["value"] : null;
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException)
            {
                app.Logger.LogWarning("The Qualara server at {Gateway} did not answer {Path}: {Error}", gateway, path, e.Message);
                return null;
            }
        }
        async Task Refresh(string kind, long number)
        {
            if (await Pass($"api/financial/{Camel(kind)}/get{Pascal(kind)}", new JsonObject { ["id"] = number }) is { } found && found["value"] is JsonObject kept)
                lock (gate) vouchers.Mirror(kind, number, (decimal)kept["amount"]! - ((decimal?)kept["withdrawnAmount"] ?? 0), (bool?)kept["isDiscarded"] ?? false,
                    kind == "refundcoupon" || kept["soldAt"] is not null, (bool?)kept["hasWithdraws"] ?? false);
        }
        store.MapGet("vouchers/{kind}/{number:long}", async (string kind, long number) =>
        {
            await Refresh(kind, number);
            lock (gate) return vouchers.Find(kind, number) is { } voucher ? Results.Ok(voucher) : Results.NotFound();
        });
        store.MapPost("vouchers/{kind}/{number:long}/withdraws", async (string kind, long number, Withdrawal withdrawal) =>
        {
            await Refresh(kind, number);
            (Voucher? Voucher, string? Error) result;
            lock (gate) result = vouchers.Withdraw(kind, number, withdrawal.WithdrawId, withdrawal.Amount);
            if (result.Error is null && await Pass($"api/financial/{Camel(kind)}/create{Pascal(kind)}Withdraw", new JsonObject { [Camel(kind) + "Id"] = number,
                    ["amount"] = withdrawal.Amount, ["kind"] = 1, ["registeredAt"] = DateTimeOffset.Now }) is { } made) // PosSale
                lock (gate) withdrawn[withdrawal.WithdrawId] = (int)made["withdrawData"]!["withdrawId"]!;
            return Answer(result);
        });
        store.MapDelete("withdraws/{id:guid}", async (Guid id) =>
        {
            (Voucher? Voucher, int? Passed) back;
            lock (gate) back = (vouchers.DiscardWithdraw(id), withdrawn.Remove(id, out var passed) ? passed : null);
            if (back is ({ } voucher, { } passedId))
                await Pass($"api/financial/{Camel(voucher.Kind)}/discard{Pascal(voucher.Kind)}Withdraw", new JsonObject
                    { [Camel(voucher.Kind) + "Id"] = voucher.Number, [Camel(voucher.Kind) + "WithdrawId"] = passedId });
            return back.Voucher is null ? Results.NotFound() : Results.Ok();
        });
        async Task<IResult> Issued((Voucher Voucher, string? Error) result, int? typeId)
        {
            if (result.Error is null) await Pass("kept/financial/" + Camel(result.Voucher.Kind), new JsonArray(Kept(result.Voucher, typeId)));
            return Answer(result);
        }
        store.MapPost("refundcoupons", async (Coupon coupon) =>
        {
            (Voucher, string?) result;
            lock (gate) result = vouchers.Issue("refundcoupon", coupon.CouponId, null, coupon.Amount, false, coupon.Description ?? "");
            return await Issued(result, null);
        });
        store.MapPost("giftcards", async (GiftCardSale sale) =>
        {
            var name = Data().GiftCardTypes.FirstOrDefault(it => it.TypeId == sale.TypeId)?.DisplayName ?? "Gavekort";
            (Voucher, string?) result;
            lock (gate) result = vouchers.Issue("giftcard", sale.CardId, sale.Number, sale.Amount, sale.IsRecurrent, name);
            return await Issued(result, sale.TypeId);
        });
        foreach (var kind in new[] { "giftcard", "refundcoupon" })
            store.MapDelete(kind + "s/{id:guid}", async (Guid id) =>
            {
                Voucher? voucher;
                lock (gate) voucher = vouchers.Discard(kind, id);
                if (voucher is { Kind: "giftcard" }) await Pass("api/financial/giftCard/discardGiftCard", new JsonObject { ["giftCardId"] = voucher.Number });
                return voucher is null ? Results.NotFound() : Results.Ok();
            });

        store.MapPost("vipps", () =>
        {
            lock (gate) return new { SaleId = ++vippsSales };
        });
        store.MapGet("vipps/{sale:int}", (int sale) => new { State = "paid", Message = "Betalt" });
        store.MapDelete("vipps/{sale:int}", (int sale) => new { State = "cancelled", Message = "Annulleret" });

        SalesOrderRoutes.Use(store, () => Data().Platform?.GatewayUrl, platform, gate);
        // The Qualara server's booked invoices with something remaining (a customer's; whose number or customer holds the search), numbered by their identifier.
        store.MapGet("invoices", async (int? customerId, string? search) => Data().Platform is not { } at ? [] : (await Entries(at, "api/financial/invoice/getInvoicesPage", []))
            .Where(it => (int?)it["state"] == BookedInvoice && (decimal?)it["remainingAmount"] > 0 && (customerId is null || (int?)it["customer"]?["actorId"] == customerId)
                && (search is null || $"{it["identifier"]} {it["customer"]?["fullName"]}".Contains(search, StringComparison.CurrentCultureIgnoreCase)))
            .Select(it => new
            {
                Id = (int)it["id"]!, Number = long.TryParse((string?)it["identifier"], out var number) ? number : (long?)it["numericIdentifier"] ?? 0, CustomerId = (int?)it["customer"]?["actorId"], CustomerName = (string?)it["customer"]?["fullName"] ?? "",
                TotalAmount = (decimal?)it["totalAmount"] ?? 0, RemainingAmount = (decimal)it["remainingAmount"]!, PaymentInProgressAmount = (decimal?)it["paymentInProgressAmount"] ?? 0,
                State = BookedInvoice, InvoiceDate = (DateTimeOffset?)it["invoiceDate"],
            }));
        store.MapPost("conversions", (Conversion conversion) =>
        {
            lock (gate)
            {
                outbox["conversions"][conversion.SaleId] = Parsed(conversion.Payload);
                Save();
                return new { conversion.Kind, Number = 10000L + outbox["conversions"].Count };
            }
        });

        IResult Support(string id)
        {
            lock (gate) return support.Contains(id) ? Results.Ok(new { Viewer = "", State = "waiting" }) : Results.NotFound();
        }
        store.MapPost("support", () =>
        {
            var id = Guid.NewGuid().ToString("N");
            lock (gate) support.Add(id);
            return new { Id = id, Code = Random.Shared.Next(10000000, 100000000).ToString() };
        });
        store.MapGet("support/{id}", Support);
        foreach (var step in new[] { "answer", "styles", "frame" })
            store.MapPost("support/{id}/" + step, Support);
        store.MapDelete("support/{id}", (string id) =>
        {
            lock (gate) support.Remove(id);
            return Results.Ok();
        });

        // The guest page of an offer: what the guest sends waits for the device, which answers it.
        store.MapPost("selfservice", (HttpRequest request, Offer offer) =>
        {
            var token = Guid.NewGuid().ToString("N");
            lock (gate) guests[token] = new GuestPage(offer.StoreName, offer.HasClub, [], []);
            return new { Token = token, Url = $"{request.Scheme}://{request.Host}/selfservice/{token}" };
        });
        store.MapGet("selfservice/{token}/requests", (string token) =>
        {
            lock (gate) return guests.TryGetValue(token, out var page) ? page.Pending.ToList() : [];
        });
        store.MapPost("selfservice/{token}/requests/{id}", (string token, string id, GuestAnswer answer) =>
        {
            lock (gate)
            {
                if (!guests.TryGetValue(token, out var page) || page.Pending.RemoveAll(it => it.Id == id) == 0) return Results.NotFound();
                page.Answers.Add(answer);
                return Results.Ok();
            }
        });
        store.MapDelete("selfservice/{token}", (string token) =>
        {
            lock (gate) guests.Remove(token);
            return Results.Ok();
        });
        app.MapGet("selfservice/{token}", (string token) =>
        {
            lock (gate) return guests.TryGetValue(token, out var page) ? Results.Content(GuestHtml(page), "text/html; charset=utf-8") : Results.NotFound();
        });
        app.MapPost("selfservice/{token}", async (string token, HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            lock (gate)
            {
                if (!guests.TryGetValue(token, out var page)) return Results.NotFound();
                string? Field(string name) => form[name].FirstOrDefault() is { Length: > 0 } value ? value : null;
                page.Pending.Add(new GuestRequest(Guid.NewGuid().ToString("N"), Field("name") is null ? "lookup" : "signup", Field("phone"),
                    Field("name"), Field("email"), form.ContainsKey("joinsClub"), form.ContainsKey("consent")));
                return Results.Redirect($"/selfservice/{token}");
            }
        });
        return app;

        void Save()
        {
            if (outboxPath is not null) File.WriteAllText(outboxPath, JsonSerializer.Serialize(outbox, Json));
        }
    }

    /// <summary>A customer as the Qualara server keeps it (an actor, as CustomerCards reads it, with the roles that the
    /// back office's customers are created with).</summary>
    private static JsonNode Actor(Customer customer) => JsonSerializer.SerializeToNode(new
    {
        customer.Id, ActorText = customer.Name, RoleNames = new[] { "Customer", customer.Kind == 1 ? "CustomerPerson" : "CustomerOrganization" },
        PersonFieldset = customer.Kind == 1 ? new { FirstName = customer.Name.Split(' ', 2)[0], LastName = customer.Name.Split(' ', 2).ElementAtOrDefault(1) ?? "" } : null,
        OrganizationFieldset = customer.Kind == 1 ? null : new { OrganizationName = customer.Name, OrganizationalIdentifier = customer.Cvr },
        Phones = customer.Phone is null ? [] : new[] { new { Phone = new { Number = customer.Phone } } },
        Emails = customer.Email is null ? [] : new[] { new { Email = new { Address = customer.Email } } },
        Addresses = customer.Address is null ? [] : new[] { new { AddressLine1 = customer.Address, customer.PostalCode, PostalDistrict = customer.City } },
    }, Json)!;

    /// <summary>A payout as the Qualara server keeps it: the device's document (its amount and time, as the settlements
    /// read them) with its store's unit and what the server's outgoing expense reads of it: when it was made, its register
    /// and operator.</summary>
    private static JsonNode? Payout(JsonNode? payout, StoreData data)
    {
        if (payout is not JsonObject document) return payout;
        var register = (int?)document["CashRegisterId"];
        foreach (var (name, value) in new JsonObject
        {
            ["organizationalUnitId"] = data.Store.Id, ["createdAtUtc"] = document["Date"]?.DeepClone(),
            ["createdInfo"] = new JsonObject { ["modifiedAt"] = document["Date"]?.DeepClone(), ["modifiedBy"] = document["UserId"]?.DeepClone() },
            ["operatorId"] = document["UserId"]?.DeepClone(), ["operatorName"] = document["ByName"]?.DeepClone(),
            ["cashRegister"] = new JsonObject { ["id"] = register, ["displayName"] = data.CashRegisters.FirstOrDefault(it => it.Id == register)?.Name },
        })
            document[name] = value?.DeepClone();
        return document;
    }

    /// <summary>A sale as the Qualara server keeps it: the device's document (its payments, change, totals, time and
    /// register, as the settlements read them) with its state (SaleState: Reserved or OnLoan where it converts to one,
    /// else Completed) and its store's organizational unit, and what the register reads of the server's sale (Sale)
    /// worked out from it: its number as the register printed it (identifier, offline and numeric), its time (as made,
    /// and as completed once completed), total, operator, register and customer (their names as the data file, or the
    /// device for a customer it created, has them), its sold lines ("items", each with its item: "instanceId") and returned ones ("returnItems", each naming the sale
    /// line it returns as the register read it from the server, else the line of the same product of the server's sale of
    /// that number, <paramref name="originals"/>) with the catalog product's name, and its payments ("regularPayments",
    /// completed).</summary>
    private static JsonNode? Sale(JsonNode? sale, StoreData data, List<Customer> received, Dictionary<Guid, int> links, Dictionary<string, JsonObject> originals)
    {
        if (sale is not JsonObject document) return sale;
        var state = (string?)document["convertTo"] switch { "reserve" => 10, "lendout" => 11, _ => 3 };
        var (number, register, customer) = ((string?)document["number"], (int?)document["cashRegisterId"], document["customer"]);
        var customerId = (int?)customer?["id"] ?? (Guid.TryParse((string?)customer?["localId"], out var local) && links.TryGetValue(local, out var linked) ? linked : null);
        JsonArray Lines(bool returned) => new((document["lines"] as JsonArray ?? []).OfType<JsonObject>().Where(line => ((bool?)line["isReturn"] ?? false) == returned)
            .Select(line => (JsonNode)new JsonObject
            {
                ["inventoryData"] = new JsonObject { ["productId"] = line["productId"]?.DeepClone(), ["variantId"] = line["variantId"]?.DeepClone(), ["instanceId"] = line["saperaInstanceId"]?.DeepClone(),
                    ["displayName"] = data.Products.FirstOrDefault(it => it.Id == (int?)line["productId"])?.Name },
                ["quantity"] = line["quantity"]?.DeepClone(), ["amount"] = line["amount"]?.DeepClone(), ["globalDiscountPartAmount"] = line["globalDiscountPart"]?.DeepClone(),
                ["originalSaleItem"] = returned ? new JsonObject { ["id"] = (line["returnOf"]?["SaperaSaleItemId"] ?? (originals.GetValueOrDefault((string?)line["returnOf"]?["SaleNumber"] ?? "")?["items"] as JsonArray ?? [])
                    .FirstOrDefault(item => (int?)item?["inventoryData"]?["productId"] == (int?)line["productId"])?["id"])?.DeepClone() } : null,
            }).ToArray());
        foreach (var (name, value) in new JsonObject
        {
            ["state"] = state, ["organizationalUnitId"] = data.Store.Id,
            ["identifier"] = number, ["offlineIdentifier"] = number, ["identifierNumeric"] = int.TryParse(number, out var numeric) ? numeric : 0,
            ["completedAt"] = state == 3 ? document["transactionDate"]?.DeepClone() : null,
            ["createdInfo"] = new JsonObject { ["modifiedAt"] = document["transactionDate"]?.DeepClone(), ["modifiedBy"] = document["userId"]?.DeepClone() },
            ["totalWithReferencedCharges"] = document["total"]?.DeepClone(),
            ["operatorId"] = document["userId"]?.DeepClone(), ["operatorName"] = document["userName"]?.DeepClone(),
            ["cashRegister"] = new JsonObject { ["id"] = register, ["displayName"] = data.CashRegisters.FirstOrDefault(it => it.Id == register)?.Name },
            ["customer"] = customerId is null ? null
                : new JsonObject { ["customerId"] = customerId, ["displayName"] = data.Customers.Concat(received).FirstOrDefault(it => it.Id == customerId)?.Name },
            ["items"] = Lines(false), ["returnItems"] = Lines(true),
            ["regularPayments"] = new JsonArray((document["payments"] as JsonArray ?? []).OfType<JsonObject>().Select(payment => (JsonNode)new JsonObject
                { ["displayName"] = payment["DisplayName"]?.DeepClone(), ["amount"] = payment["Amount"]?.DeepClone(), ["state"] = 2 }).ToArray()),
        })
            document[name] = value?.DeepClone();
        return document;
    }

    private static string Camel(string kind) => kind == "giftcard" ? "giftCard" : "refundCoupon";

    private static string Pascal(string kind) => kind == "giftcard" ? "GiftCard" : "RefundCoupon";

    /// <summary>A voucher as the Qualara server keeps it, sold or issued now: its number as id, its amounts, a gift card's
    /// type and sale, a refund coupon's kind (PosSaleRefund) and what it was issued for.</summary>
    private static JsonNode Kept(Voucher voucher, int? typeId)
    {
        var kept = new JsonObject
        {
            ["id"] = voucher.Number, ["identifier"] = voucher.Number.ToString(), ["numericIdentifier"] = voucher.Number, ["amount"] = voucher.Amount,
            ["remainingAmount"] = voucher.Remaining, ["withdrawnAmount"] = voucher.Amount - voucher.Remaining, ["organizationalUnitId"] = voucher.IssuedInOu,
            ["financialDate"] = DateTimeOffset.Now, ["createdInfo"] = new JsonObject { ["modifiedAt"] = DateTimeOffset.Now }, ["withdraws"] = new JsonArray(),
        };
        if (typeId is null) (kept["kind"], kept["relatedEntityDescription"]) = (2, voucher.Description);
        else (kept["typeId"], kept["soldAt"], kept["soldInOuId"]) = (typeId, DateTimeOffset.Now, voucher.IssuedInOu);
        return kept;
    }

    /// <summary>The inventory claims of a sale as the Qualara server keeps them: each line returned with a claim reason, its
    /// product, quantity, price and reason, the sale as its source (PosSale) and its customer as owner.</summary>
    private static IEnumerable<JsonNode> Claims(JsonObject sale) =>
        (sale["lines"] as JsonArray ?? []).OfType<JsonObject>().Where(line => (string?)line["claimReason"] is { Length: > 0 }).Select(line => (JsonNode)new JsonObject
        {
            ["productId"] = line["productId"]?.DeepClone(), ["productVariantId"] = line["variantId"]?.DeepClone(), ["quantity"] = Math.Abs((decimal?)line["quantity"] ?? 0),
            ["salesPrice"] = Math.Abs((decimal?)line["amount"] ?? 0), ["reasonText"] = line["claimReason"]?.DeepClone(), ["organizationalUnitId"] = sale["organizationalUnitId"]?.DeepClone(),
            ["sourceReference"] = new JsonObject { ["sourceType"] = "PosSale", ["sourceIdentifier"] = sale["identifier"]?.DeepClone() },
            ["ownerReference"] = sale["customer"] is JsonObject customer ? new JsonObject { ["ownerId"] = customer["customerId"]?.DeepClone(), ["displayName"] = customer["displayName"]?.DeepClone() } : null,
            ["createdInfo"] = sale["createdInfo"]?.DeepClone(),
        });

    private static JsonNode? Parsed(string payload)
    {
        try { return JsonNode.Parse(payload); }
        catch (JsonException) { return JsonValue.Create(payload); }
    }

    private static string GuestHtml(GuestPage page) =>
        $"""
        <!DOCTYPE html><html><head><meta charset="utf-8"><meta name="viewport" content="width=device-width"><title>{WebUtility.HtmlEncode(page.Store)}</title></head>
        <body><h1>{WebUtility.HtmlEncode(page.Store)}</h1>
        <form method="post"><p><input name="phone" type="tel" placeholder="Telefon"></p><p><input name="name" placeholder="Navn"></p>
        <p><input name="email" type="email" placeholder="E-mail"></p><p>{(page.HasClub ? "<label><input name=\"joinsClub\" type=\"checkbox\"> Kundeklub</label>" : "")}
        <label><input name="consent" type="checkbox"> Samtykke</label></p><p><button>Send</button></p></form>
        {(page.Pending.Count > 0 ? "<meta http-equiv=\"refresh\" content=\"2\"><p>Sendt til kassen …</p>" : "")}
        {string.Concat(page.Answers.Select(it => $"<p>{WebUtility.HtmlEncode(it.Outcome)} {WebUtility.HtmlEncode(it.FirstName)}</p>"))}
        </body></html>
        """;

    private sealed record Offer(string StoreName, bool HasClub);
    private sealed record GuestRequest(string Id, string Kind, string? Phone, string? Name, string? Email, bool JoinsClub, bool IsConsentReceived);
    private sealed record GuestAnswer(string Outcome, string? FirstName);
    private sealed record GuestPage(string Store, bool HasClub, List<GuestRequest> Pending, List<GuestAnswer> Answers);
    private sealed record Document(string Id, string Payload);
    private sealed record Upload(List<Document>? Sales, List<Document>? Payouts, List<Document>? Customers);
    private sealed record Registration(Guid DeviceId, int CashRegisterId);
    private sealed record Withdrawal(Guid WithdrawId, decimal Amount, Guid SaleId);
    private sealed record Coupon(Guid CouponId, decimal Amount, Guid SaleId, string? Description);
    private sealed record GiftCardSale(Guid CardId, int TypeId, decimal Amount, bool IsRecurrent, Guid SaleId, long? Number);
    private sealed record FeedRequest(bool IncludeCustomers);
    private sealed record Conversion(string SaleId, string Kind, int CustomerId, decimal Total, string Payload);
}
