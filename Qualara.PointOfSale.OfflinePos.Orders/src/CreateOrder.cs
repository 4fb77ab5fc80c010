/*
 * Replays an order entered offline against Sapera in two stages: the header is created first, then
 * the full order is saved. As soon as the header exists, the journal entry is rewritten to hold
 * the saved copy, so a replay after an interruption skips creating it again. During saving, a
 * callback rewrites the entry once more. The order is then reloaded and passed to every registered
 * saved-hook as newly created.
 */
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>An order once Sapera has created it.</summary>
public sealed record CreatedOrder(int Id, string Identifier);

/// <summary>
/// What a queued new order carries: the order as entered and, once Sapera has created
/// its header, the saved copy.
/// </summary>
public sealed record CreateOrderChange(Guid LocalId, int OrganizationalUnitId, OrderEdit Order, OrderEdit? Saved = null);

/// <summary>The journal kind for orders created while offline.</summary>
public sealed class CreateOrderHandler(OrderEditing editing, ChangeJournal journal,
    IEnumerable<IOrderSavedHook> hooks) : IChangeHandler
{
    public string Kind => "salesorder.create";

    /// <summary>
    /// Passes every entry without reading Sapera.
    /// </summary>
    public Task<PreconditionCheck> CheckAsync(JournalEntry entry) => Task.FromResult(PreconditionCheck.Ok);

    public async Task<string> ApplyAsync(JournalEntry entry)
    {
        var change = entry.Payload.FromOrderJson<CreateOrderChange>();
        var order = change.Order;
        var saved = change.Saved;
        // A stored Saved means an earlier attempt already created the header.
        if (saved is null)
        {
            saved = await editing.CreateHeaderAsync(order, change.OrganizationalUnitId, change.LocalId);
            journal.Update(entry.Id, (change with { Order = order, Saved = saved }).ToOrderJson(),
                "Ny ordre " + order.Identifier + ": " + (order.Subject ?? order.CustomerName ?? "uden emne"));
        }
        var codes = new OrderEditing.ActionCodeLookup(await editing.ActionCodesAsync());
        await editing.SaveAsync(saved, order, change.OrganizationalUnitId, codes,
            () =>
            {
                journal.Update(entry.Id, (change with { Order = order, Saved = saved }).ToOrderJson(), null);
                return Task.CompletedTask;
            });
        // Falls back to the order as entered when reloading yields null.
        var now = await editing.LoadAsync(order.Id.Value) ?? order;
        foreach (var hook in hooks)
            await hook.SavedAsync(now, true);
        return Texts.LF("Oprettet som {0}", order.Identifier);
    }
}
