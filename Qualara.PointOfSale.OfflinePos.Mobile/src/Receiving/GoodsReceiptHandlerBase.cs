using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

/// <summary>
/// Shared plumbing for the receiving flows: check the receipt before
/// applying, shape a conflict into a readable reply, refresh the pile.
/// </summary>
public abstract class GoodsReceiptHandlerBase : IChangeHandler
{
    private readonly SaperaSession _session;
    private readonly GoodsReceiptService _receipts;

    protected GoodsReceiptHandlerBase(SaperaSession session, GoodsReceiptService receipts)
    {
        _session = session;
        _receipts = receipts;
    }

    public abstract string Kind { get; }
    protected abstract int ReceiptId(JournalEntry entry);

    protected SaperaSession Session => _session;
    protected abstract Task<string> DoApplyAsync(JournalEntry entry);

    public async Task<PreconditionCheck> CheckAsync(JournalEntry entry)
    {
        // The precondition saved with the entry holds the receipt state as it was when the entry
        // was made.
        ReceiptPrecondition seen = GoodsReceiptService.Read<ReceiptPrecondition>(entry.Precondition)!;
        PurchaseDelivery? current = await LoadAsync(ReceiptId(entry));

        // A receipt that can no longer be loaded turns the entry into a conflict instead of
        // letting the apply run against nothing.
        if (current is null)
        {
            return PreconditionCheck.Changed(Texts.L("Modtagelsen findes ikke længere i Sapera"));
        }

        // The state is checked before the kind-specific Check, so Check only ever sees a receipt
        // whose state is still acceptable.
        if (!IsStateValid(seen.State, current.State))
        {
            return PreconditionCheck.Changed(Texts.LF(
                "Modtagelsen er ændret i Sapera: den er nu \"{0}\"",
                GoodsReceiptService.StateName(current.State)));
        }

        return Check(entry, current);
    }

    /// <summary>
    /// CheckAsync is expected to have passed before this runs; nothing here checks the receipt
    /// again.
    /// </summary>
    public async Task<string> ApplyAsync(JournalEntry entry)
    {
        // Any exception thrown here propagates, so the refresh below runs only after DoApplyAsync
        // returns normally.
        string result = await DoApplyAsync(entry);

        // Whatever happened, the pile on this device should reflect what the
        // warehouse now knows.
        await _receipts.FetchAsync(ReceiptId(entry));
        return result;
    }

    /// <summary>
    /// Does the receipt still actually accept this entry? By default only when
    /// its state is unchanged since the entry was made.
    /// </summary>
    protected virtual bool IsStateValid(PurchaseDeliveryState seen, PurchaseDeliveryState current)
        => seen == current;

    /// <summary>Kind-specific checks such as "the line quantity changed".</summary>
    protected virtual PreconditionCheck Check(JournalEntry entry, PurchaseDelivery delivery)
        => PreconditionCheck.Ok;

    /// <summary>
    /// Lines are loaded along with the receipt so that Check overrides can compare line quantities;
    /// a missing receipt comes back as null.
    /// </summary>
    protected Task<PurchaseDelivery?> LoadAsync(int receiptId)
        => _session.CallAsync(async clients =>
        {
            var deliveries = clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>();
            return (await deliveries.GetPurchaseDeliveryAsync(new GetPurchaseDeliveryRequest
            {
                Id = receiptId,
                PropertiesToLoad = PurchaseDeliveryProperties.Items,
            })).UnwrapValue().GetValueOrDefault();
        });
}
