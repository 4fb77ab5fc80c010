/*
 * Keeps a phone-side cache of the current user's open sales orders and queues changes to them as
 * journal entries. MineAsync pulls the assigned orders from the server. It refetches only those
 * whose modification stamp changed or went stale, and stores each as serialized JSON in the
 * LocalCache under its invariant-culture id. Quick changes (add item, change quantity, work done)
 * go into the ChangeJournal under EntityKey, each with the order's current state as precondition.
 * Full edits and creates are delegated to OrderJournal. EditStartAsync and SaveEdit fold
 * still-pending quick changes into an edit, then drop them from the journal.
 */
using System.Globalization;
using System.Text.Json;

using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;

using global::Qualara.PointOfSale.OfflinePos.Orders;
using global::Qualara.PointOfSale.OfflinePos.JalbeZa;
using global::Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders;

public sealed class SalesOrderService : global::Qualara.PointOfSale.OfflinePos.Orders.IOrderSavedHook
{
    private readonly SaperaSession ux;
    private readonly LocalCache uy;
    private readonly ChangeJournal uz;
    private readonly global::Qualara.PointOfSale.OfflinePos.Orders.OrderEditing va;
    private readonly OrderJournal vb;
    private readonly TimeProvider vc;

    public const string AddItemKind = "salesorder.additem";
    public const string ChangeQuantityKind = "salesorder.changequantity";

    public const string WorkDoneKind = "salesorder.workdone";

    private const string MineList = "salesorders.mine";

    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>Det normale sæt på begge sider: de afsluttede, aflyste og boglagte ordrer udgjorde aldrig
    /// andet end vægt på telefonen, og i foreningen var listen for lang at hente til en QUALARA.</summary>
    private static readonly SalesOrderState[] Closed = [SalesOrderState.Completed, SalesOrderState.Discarded, SalesOrderState.Aborted];

    /// <summary>Markørerne pr. ordre: sidste version set, og hvor denne ordre nu sidder — gemt, eller
    /// alle afvejede ikke gemt endnu.</summary>
    private const string StampKind = "salesorder-stamp";
    /// <summary>
    /// Marker set to "1" by Remember and cleared to "" once the server lists the order; a non-empty
    /// marker keeps the order in the list while the server page lacks it.
    /// </summary>
    private const string MadeKind = "salesorder-made";
    private static readonly TimeSpan MadeKept = TimeSpan.FromDays(90);

    public SalesOrderService(
        SaperaSession session,
        LocalCache cache,
        ChangeJournal journal,
        global::Qualara.PointOfSale.OfflinePos.Orders.OrderEditing editing,
        OrderJournal orderJournal,
        TimeProvider time)
    {
        ux = session;
        uy = cache;
        uz = journal;
        va = editing;
        vb = orderJournal;
        vc = time;
    }

    /// <summary>
    /// Without refresh, or with no login, only the cached list is read. An OfflineException during
    /// refresh is swallowed, so the caller still gets the last stored list and its timestamp.
    /// </summary>
    public async Task<MyOrders> MineAsync(bool refresh)
    {
        if (refresh && ux.Login is { } login)
        {
            try
            {
                var stub = await ux.CallAsync(async clients =>
                    (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrdersPageAsync(new GetSalesOrdersPageRequest
                    {
                        Offset = 0,
                        Count = 100,
                        AssigneeUserId = Optional.ToOptional(login.UserId),
                        ExcludeSalesOrderStates = Optional.ToOptional<IList<SalesOrderState>>(Closed),
                    })).UnwrapValue());
                // Called here with an empty list, and again at the end with the ids fetched in
                // this pass.
                await va.PrepareOfflineAsync([]);

                var live = new List<string>();
                var received = new List<int>();
                foreach (var order in stub.Entries)
                {
                    // Round-trip "O" text of the last update time, falling back to creation time;
                    // empty when neither exists, and an empty stamp never counts as a match below.
                    var stamp = (order.UpdatedInfo?.ModifiedAt ?? order.CreatedInfo?.ModifiedAt)
                        ?.ToString("O", CultureInfo.InvariantCulture) ?? "";

                    var seen = uy.Get(StampKind, Key(order.Id));
                    // Refetch is skipped only if the stamp is unchanged, it was stored under 15
                    // minutes ago, and the order view is still cached. For example, the same stamp
                    // stored 20 minutes ago is fetched again.
                    if (seen is not null
                        && seen.Payload == stamp
                        && stamp != ""
                        && vc.GetLocalNow() - seen.FetchedAt < TimeSpan.FromMinutes(15)
                        && Get(order.Id) is not null)
                    {
                        live.Add(Key(order.Id));
                        continue;
                    }

                    // A null result (order not returned by the server) leaves the order out of the
                    // live list.
                    var view = await FetchAsync(order.Id);
                    if (view is not null)
                    {
                        live.Add(Key(view.Id));
                        received.Add(view.Id);
                        uy.Put(StampKind, Key(view.Id), stamp);
                    }
                }

                // Orders from the previous list that the server did not return this time are
                // checked against their MadeKind marker.
                var answered = uy.GetList(MineList)?.Keys ?? [];
                foreach (var key in answered)
                {
                    if (live.Contains(key))
                    {
                        // The server lists it now, so the local keep-alive marker is cleared.
                        uy.Put(MadeKind, key, "");
                        continue;
                    }

                    var made = uy.Get(MadeKind, key);
                    // Kept only with a non-empty marker younger than 90 days, e.g. remembered 3
                    // days ago stays, 91 days ago is dropped.
                    if (made is not { Payload.Length: > 0 }
                        || vc.GetLocalNow() - made.FetchedAt >= MadeKept)
                    {
                        continue;
                    }

                    var order = Get(int.Parse(key, CultureInfo.InvariantCulture));
                    // The cached view decides: a missing view or a closed state drops the order.
                    if (order is not null && !Closed.Contains(order.State))
                    {
                        live.Add(key);
                    }
                }

                // Replaces the stored list wholesale with this pass's result.
                uy.PutList(MineList, live);

                await va.PrepareOfflineAsync([.. received]);
            }

            catch (OfflineException)
            {
            }
        }

        var list = uy.GetList(MineList);
        // Keys whose cached view is missing are filtered out by OfType rather than failing.
        return list is null
            ? new MyOrders([], null)
            : new MyOrders([.. list.Keys.Select(key => Get(int.Parse(key, CultureInfo.InvariantCulture))).OfType<OrderView>()],
                list.FetchedAt);
    }

    public OrderView? Get(int orderId)
    {
        var cached = uy.Get("salesorder", Key(orderId));
        // Returns null when nothing is cached; deserializes with the same web defaults used when
        // storing.
        return cached is null ? null : JsonSerializer.Deserialize<OrderView>(cached.Payload, Json);
    }

    /// <summary>Henter en ordre om igennem og lægger den frisk fund — til at se hende, og til klokkens stamp.</summary>
    public async Task<OrderView?> FetchAsync(int orderId)
    {
        // GetValueOrDefault turns an absent order into null, in which case nothing is written to
        // the cache.
        var order = await ux.CallAsync(async clients =>
            (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(new GetSalesOrderRequest
            {
                Id = orderId,
                // Linjerne med — detalen viser hvad ordren rummer, og et kald der bie for at hente dem,
                // giver kun en visning at stå før hun er der.
                PropertiesToLoad = Optional.ToOptional(SalesOrderProperties.SalesOrderItems),
            })).UnwrapValue().GetValueOrDefault());

        if (order is null)
        {
            return null;
        }

        // The address is joined and trimmed of spaces and commas, so "Main 1" with no postal code
        // or district becomes "Main 1" rather than "Main 1,  ".
        var view = new OrderView(
            order.Id,
            order.Identifier,
            order.Subject,
            order.State,
            order.OrganizationalUnitId,
            order.Customer?.FullName,
            order.PhoneNumber,
            order.Address is { } a
                ? $"{a.AddressLine1}, {a.PostalCode} {a.PostalDistrict}".Trim([' ', ','])
                : null,
            order.SalesOrderTask?.Description,
            order.SalesOrderTask?.StartDate,
            order.SalesOrderTask?.EndDate,
            order.PublicNote,
            order.InternalNote,
            order.TotalAmount,
            [.. (order.SalesOrderItems ?? new List<SalesOrderItem>()).OrderBy(it => it.Order).Select(it => new OrderLine(
                it.Id,
                it.Uuid,
                it.InventoryItemData?.ProductId ?? 0,
                it.InventoryItemData?.VariantId,
                it.InventoryItemData?.DisplayName ?? "",
                it.Quantity,
                it.Price,
                it.Amount,
                IsLocked: it.InvoicedQuantity != 0 || it.DispatchedQuantity != 0))]);

        // Overwrites any cached copy under the same key read by Get.
        uy.Put("salesorder", Key(view.Id), JsonSerializer.Serialize(view, Json));
        return view;
    }

    /// <summary>Sætter en vare på ordren, med den tilstand hun har lige nu som betingelse.</summary>
    public JournalEntry AddItem(OrderView order, MobileProduct product, decimal quantity) => uz.Add(
        AddItemKind,
        EntityKey(order.Id),
        $"{order.Identifier}: {Format(quantity)} × {product.Name}",
        JsonSerializer.Serialize(new AddItemChange(order.Id, Guid.NewGuid(), product.ProductId, product.VariantId, product.Name, quantity, product.Price), Json),
        JsonSerializer.Serialize(new OrderPrecondition(order.State), Json));

    /// <summary>
    /// Records both the old and new quantity so the description and payload show the change.
    /// </summary>
    public JournalEntry ChangeQuantity(OrderView order, OrderLine line, decimal quantity) => uz.Add(
        ChangeQuantityKind,
        EntityKey(order.Id),
        $"{order.Identifier}: {line.Name} {Format(line.Quantity)} → {Format(quantity)}",
        JsonSerializer.Serialize(new ChangeQuantityChange(order.Id, line.Id, line.Name, line.Quantity, quantity), Json),
        JsonSerializer.Serialize(new OrderPrecondition(order.State), Json));

    /// <summary>
    /// Unlike the other two kinds, work-done entries are never folded into an edit by QuickChanges.
    /// </summary>
    public JournalEntry WorkDone(OrderView order) => uz.Add(
        WorkDoneKind,
        EntityKey(order.Id),
        Store.Localization.Texts.LF("{0}: arbejde udført", order.Identifier),
        JsonSerializer.Serialize(new WorkDoneChange(order.Id, order.Identifier), Json),
        JsonSerializer.Serialize(new OrderPrecondition(order.State), Json));

    /// <summary>
    /// Adds the order to the list at once (no duplicates) and sets the marker that protects it in
    /// MineAsync until the server lists it.
    /// </summary>
    public void Remember(int orderId)
    {
        uy.Put(MadeKind, Key(orderId), "1");
        var mine = uy.GetList(MineList)?.Keys ?? [];
        if (!mine.Contains(Key(orderId)))
        {
            uy.PutList(MineList, [.. mine, Key(orderId)]);
        }
    }

    // ── Rettelse af en sendt ordre (R3) ─────────────────────────────────────

    public async Task SavedAsync(OrderEdit order, bool created)
    {
        // Edits without a server id are ignored.
        if (order.Id is not { } id)
        {
            return;
        }

        await FetchAsync(id);

        // Only orders created and assigned to the logged-in user are pinned to the list.
        if (created && order.AssigneeUserId is { } assignee && assignee == ux.Login?.UserId)
        {
            Remember(id);
        }
    }

    public PendingOrderEdit? PendingEdit(int orderId) => vb.PendingEdit(orderId);

    public bool IsBlocked(int orderId) => vb.IsBlocked(orderId);

    public async Task<OrderEdit> EditStartAsync(int orderId)
    {
        var edit = await vb.EditStartAsync(orderId);
        // Pending quick changes are applied on top of the journal's edit, so the editor starts
        // from what the user already queued.
        foreach (var quick in QuickChanges(orderId))
        {
            Fold(edit, quick);
        }

        return edit;
    }

    public Guid SaveEdit(OrderEdit edited)
    {
        var id = vb.SaveEdit(edited);

        // Must run after vb.SaveEdit: the folded quick changes are now part of the saved edit, so
        // they are marked Dropped instead of being replayed separately.
        foreach (var quick in QuickChanges(edited.Id!.Value))
        {
            uz.Mark(quick.Id, JournalState.Dropped, Store.Localization.Texts.L("Samlet i ordreændringen"));
        }

        return id;
    }

    public void AddToEdit(int orderId, MobileProduct product, decimal quantity, int? actionCodeId) => vb.ChangeEdit(
        orderId,
        edited => edited.Lines.Add(new OrderLineEdit
        {
            ProductId = product.ProductId,
            VariantId = product.VariantId,
            Name = product.Name,
            Quantity = quantity,
            ActionCodeId = actionCodeId,
        }));

    public void StepEditQuantity(int orderId, int lineIndex, int step) => vb.ChangeEdit(
        orderId,
        edited =>
        {
            // An index past the end is ignored.
            if (lineIndex < edited.Lines.Count)
            {
                // Quantity is clamped at 0, e.g. 1 with step -3 becomes 0.
                edited.Lines[lineIndex].Quantity = Math.Max(0, edited.Lines[lineIndex].Quantity + step);
            }
        });

    // ── Nye ordrer (R4) ─────────────────────────────────────────────────────

    public IReadOnlyList<PendingOrderCreate> PendingCreates() => vb.PendingCreates();

    public Guid SaveCreate(OrderEdit order, int organizationalUnitId, Guid? localId) => vb.SaveCreate(order, organizationalUnitId, localId);

    public int? CreatedOrderId(Guid localId) => vb.CreatedOrderId(localId);

    // Hurtige ændringer, der ikke er kommet til QUALARA‑siden ændret endnu, foldes ind i fremviseren, så kassen
    // ikke mærker andet end at de lå der allerede; går det galt rammer afspilningen istedet.
    private IEnumerable<JournalEntry> QuickChanges(int orderId) =>
        OpenChanges(orderId).Where(it => it.State == JournalState.Pending && it.Kind is AddItemKind or ChangeQuantityKind);

    private static void Fold(OrderEdit order, JournalEntry quick)
    {
        if (quick.Kind == AddItemKind)
        {
            var change = Read<AddItemChange>(quick.Payload);
            // Added lines carry no Id, as they do not exist on the server yet.
            order.Lines.Add(new OrderLineEdit
            {
                ProductId = change.ProductId,
                VariantId = change.VariantId,
                Name = change.Name,
                Quantity = change.Quantity,
            });
        }
        else
        {
            var change = Read<ChangeQuantityChange>(quick.Payload);
            // Matched by server line id; if the line is no longer in the edit, the change is
            // ignored.
            var line = order.Lines.FirstOrDefault(it => it.Id == change.ItemId);
            if (line is not null)
            {
                line.Quantity = change.Quantity;
            }
        }
    }

    public IReadOnlyList<JournalEntry> OpenChanges(int orderId) => uz.OpenFor(EntityKey(orderId));

    /// <summary>
    /// Groups all journal entries for one order under one entity key.
    /// </summary>
    public static string EntityKey(int orderId) => $"salesorder:{orderId}";

    public static T Read<T>(string payload) => JsonSerializer.Deserialize<T>(payload, Json)!;

    /// <summary>
    /// States without a label show as "Status" plus their numeric value.
    /// </summary>
    public static string StateName(SalesOrderState state) => state switch
    {
        SalesOrderState.Draft => Store.Localization.Texts.L("Kladde"),
        SalesOrderState.InProgress => Store.Localization.Texts.L("I gang"),
        SalesOrderState.Completed => Store.Localization.Texts.L("Afsluttet"),
        SalesOrderState.WorkDone => Store.Localization.Texts.L("Arbejde udført"),
        _ => $"Status {(int)state}",
    };

    /// <summary>
    /// At most two decimals in the current culture, e.g. 3 shows as "3" and 2.5 as "2.5" or "2,5".
    /// </summary>
    private static string Format(decimal quantity) => quantity.ToString("0.##", CultureInfo.CurrentCulture);

    private static string Key(int id) => id.ToString(CultureInfo.InvariantCulture);
}
