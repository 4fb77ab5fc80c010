using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// What a queued edit carries: the order as read from Sapera when the operator opened
/// it, and the edited copy. The handler re-reads the order before saving: if another
/// workstation changed it the change is shown and the operator decides, not silently
/// overwritten.
/// </summary>
public sealed record EditOrderChange(int OrderId, OrderEdit Original, OrderEdit Edited);

/// <summary>The journal kind for edits to orders that already exist in Sapera.</summary>
public sealed class EditOrderHandler(SaperaSession session, OrderEditing editing,
    ChangeJournal journal, IEnumerable<IOrderSavedHook> hooks) : IChangeHandler
{
    public string Kind => "salesorder.edit";

    public async Task<PreconditionCheck> CheckAsync(JournalEntry entry)
    {
        // The order is re-read on every check, so a replay compares against Sapera as it is now
        // and not as it was when queued.
        var change = entry.Payload.FromOrderJson<EditOrderChange>();
        var current = await editing.FetchAsync(change.OrderId);
        if (current is null)
            return PreconditionCheck.Changed(Texts.L("Ordren findes ikke længere i Sapera"));
        if (!current.IsEditable)
            return PreconditionCheck.Changed(Texts.LF("Ordren kan ikke rettes længere: den er \"{0}\" i Sapera", current.StateName));
        // The original copy is the base. A field counts as a conflict only when Sapera differs
        // from what the operator first saw.
        var conflicts = OrderEditConflicts.Conflicts(change.Original, change.Edited, current);
        return conflicts.Count == 0
            ? PreconditionCheck.Ok
            : PreconditionCheck.Changed(Texts.LF("Ændret i Sapera siden: {0}", string.Join(", ", conflicts)));
    }

    public async Task<string> ApplyAsync(JournalEntry entry)
    {
        var change = entry.Payload.FromOrderJson<EditOrderChange>();
        // A missing order is refused here as well, since it can vanish between the check and the
        // apply.
        var current = await editing.FetchAsync(change.OrderId)
            ?? throw new ChangeRefusedException(Texts.L("Ordren findes ikke længere i Sapera"));
        var codes = new OrderEditing.ActionCodeLookup(await editing.ActionCodesAsync());
        // The order's own unit is preferred over the login's. 0 is used when neither is known.
        await editing.SaveAsync(change.Original, change.Edited,
            current.OrganizationalUnitId ?? session.Login?.OrganizationalUnitId ?? 0, codes,
            () =>
            {
                // an interrupted push must not repeat the edit, so each step lands in
                // the journal as soon as Sapera confirms it
                journal.Update(entry.Id, change.ToOrderJson());
                return Task.CompletedTask;
            });
        // If the reload returns null, the hooks get the edited copy instead of nothing.
        var saved = await editing.LoadAsync(change.OrderId) ?? change.Edited;
        foreach (var hook in hooks)
            await hook.SavedAsync(saved, created: false);
        return "Gemt";
    }
}
