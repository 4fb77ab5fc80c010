/*
 * Records order edits and new orders as entries in a change journal so they can be sent later.
 * Edits of an existing order are keyed by its id: a pending edit entry is rewritten rather than
 * joined by a second one, and a first edit stores the cached original next to the edited copy,
 * with the original's state as precondition. New orders are keyed by a local id generated here.
 * Saving again with that id rewrites the pending entry, unless it already carries a saved result.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Gemmer rettelser af ordrer og nye ordrer i ændringsjournalen, så de kan sendes senere.
/// </summary>
public sealed class OrderJournal
{
    private readonly ChangeJournal journal;
    private readonly OrderEditing editing;

    public OrderJournal(ChangeJournal journal, OrderEditing editing)
    {
        this.journal = journal;
        this.editing = editing;
    }

    public const string EditKind = "salesorder.edit";
    public const string CreateKind = "salesorder.create";

    public static string EntityKey(int orderId) => $"salesorder:{orderId}";
    public static string NewEntityKey(Guid localId) => $"salesorder:new:{localId}";

    // ------------------------------------------------------------------ redigering

    public PendingOrderEdit? PendingEdit(int orderId)
    {
        // Only the last entry of the edit kind that is still pending counts; other kinds and
        // states for the same key are ignored.
        var entry = journal.OpenFor(EntityKey(orderId))
            .LastOrDefault(it => it.Kind == EditKind && it.State == JournalState.Pending);
        return entry is null ? null : new PendingOrderEdit(entry, entry.Payload.FromOrderJson<EditOrderChange>());
    }

    /// <summary>
    /// Any open entry for the order in state Changed or Rejected blocks it, whatever its kind.
    /// </summary>
    public bool IsBlocked(int orderId) => journal.OpenFor(EntityKey(orderId)).Any(it =>
        it.State is JournalState.Changed or JournalState.Rejected);

    /// <summary>Ordren som den skal rettes: den ventende rettelse, ellers ordren hentet til enheden.</summary>
    public async Task<OrderEdit?> EditStartAsync(int orderId)
        => PendingEdit(orderId)?.Change.Edited.Copy() ??
           (await editing.LoadAsync(orderId))?.Copy() ??
           throw new InvalidOperationException(Texts.L("Ordren er ikke hentet til enheden endnu"));

    /// <summary>Gemmer en rettelse af en eksisterende ordre; en ventende rettelse opdateres.</summary>
    public Guid SaveEdit(OrderEdit edited)
    {
        // Only orders that already have an id can be edited; an order without one throws before
        // the journal is touched.
        var orderId = edited.Id ?? throw new InvalidOperationException("The order is not in Sapera yet");
        var title = Texts.LF("{0}: ordren rettet", edited.Identifier);

        // Rewriting the pending entry keeps its first original and its precondition; only Edited
        // and the title change, so repeated saves leave one entry.
        if (PendingEdit(orderId) is { } pending)
        {
            journal.Update(pending.Entry.Id, (pending.Change with { Edited = edited.Copy() }).ToOrderJson(), title);
            return pending.Entry.Id;
        }

        // The precondition stores the cached order's state at the time of the first edit.
        var original = editing.Cached(orderId) ??
                       throw new InvalidOperationException(Texts.L("Ordren er ikke hentet til enheden endnu"));
        return journal.Add(EditKind, EntityKey(orderId), title,
            new EditOrderChange(orderId, original, edited.Copy()).ToOrderJson(),
            new OrderStatePrecondition(original.State).ToOrderJson()).Id;
    }

    /// <summary>Ændrer en ventende rettelse, hvis der er en.</summary>
    public void ChangeEdit(int orderId, Action<OrderEdit> change)
    {
        // Without a pending edit, the change is skipped and the action is never called.
        if (PendingEdit(orderId) is not { } pending) return;
        var edited = pending.Change.Edited.Copy();
        change(edited);
        journal.Update(pending.Entry.Id, (pending.Change with { Edited = edited }).ToOrderJson());
    }

    // ----------------------------------------------------------------- oprettelse

    public IReadOnlyList<PendingOrderCreate> PendingCreates() => journal.OpenEntries()
        .Where(it => it.Kind == CreateKind)
        .Select(it => new PendingOrderCreate(it, it.Payload.FromOrderJson<CreateOrderChange>()))
        .ToList();

    /// <summary>Gemmer en ny ordre; en ventende oprettelse med samme lokale id opdateres.</summary>
    public Guid SaveCreate(OrderEdit order, int organizationalUnitId, Guid? localId)
    {
        var title = "Ny ordre: " + (order.Subject ?? order.CustomerName ?? "uden emne");

        // The update path applies only when an open create entry has this local id.
        if (localId is { } existing &&
            PendingCreates().FirstOrDefault(it => it.Change.LocalId == existing) is { Entry: not null } pending)
        {
            // A Saved value means creation is already under way, so the entry is no longer
            // rewritten.
            if (pending.Change.Saved is not null)
                throw new InvalidOperationException(Texts.L(
                    "Ordren er ved at blive oprettet i Sapera; ret den, når den er oprettet"));
            journal.Update(pending.Entry.Id, (pending.Change with { Order = order.Copy() }).ToOrderJson(), title);
            return existing;
        }

        // A recent create entry that already has an order id means creating again would duplicate
        // the order, so it throws.
        if (localId is { } id && CreatedOrderId(id) is not null)
            throw new InvalidOperationException(Texts.L("Ordren er oprettet i Sapera imens; åbn den der og ret den"));

        // A passed local id that matched nothing is not reused; callers must keep the returned id
        // for later saves.
        var newLocalId = Guid.NewGuid();
        journal.Add(CreateKind, NewEntityKey(newLocalId), title,
            new CreateOrderChange(newLocalId, organizationalUnitId, order.Copy()).ToOrderJson(), "{}");
        return newLocalId;
    }

    /// <summary>Ordrens id, hvis den lokalt oprettede ordre allerede er oprettet.</summary>
    public int? CreatedOrderId(Guid localId) => journal.Recent(500)
        .Where(it => it.Kind == CreateKind && it.EntityKey == NewEntityKey(localId))
        .Select(it => it.Payload.FromOrderJson<CreateOrderChange>().Order.Id)
        .FirstOrDefault(it => it is not null);
}
