using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

/// <summary> Ændring af salgspris på en vare</summary>
public sealed record LineSalesPriceChange(int ItemId, decimal SalesPrice, bool UpdateProduct = false);

/// <summary>Request to put a goods receipt in stock</summary>
public sealed record InStockChange(int ReceiptId, string Identifier);

/// <summary>Registers a goods receipt as in stock in Sapera</summary>
public sealed class InStockHandler(SaperaSession session, GoodsReceiptService receipts)
    : GoodsReceiptHandlerBase(session, receipts)
{
    /// <summary>
    /// The journal key for this handler, so it must stay stable for entries already queued.
    /// </summary>
    public override string Kind => "receipt.instock";

    protected override int ReceiptId(JournalEntry entry)
        => GoodsReceiptService.Read<InStockChange>(entry.Payload).ReceiptId;

    /// <summary>
    /// The state seen when the change was queued is ignored. Only the current state decides, and
    /// only InStock or Processed may proceed.
    /// </summary>
    protected override bool IsStateValid(PurchaseDeliveryState seen, PurchaseDeliveryState current)
        => current is PurchaseDeliveryState.InStock or PurchaseDeliveryState.Processed;

    /// <summary>
    /// Shared by Draft and Incomplete, since both mean quantities or serial numbers still need
    /// correcting before stocking.
    /// </summary>
    private static string NotReady => Texts.L("Modtagelsen er ikke klar til at blive lagt på lager. Ret antal (0 hvis intet kom) eller serienumre");

    protected override async Task<string> DoApplyAsync(JournalEntry entry)
    {
        // The payload is read again here because ReceiptId only exposes the id, and this step
        // needs the whole InStockChange.
        var change = GoodsReceiptService.Read<InStockChange>(entry.Payload);
        var result = await Session.CallAsync(async clients
            => (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().RegisterPurchaseDeliveryInStockAsync(
                    new RegisterPurchaseDeliveryInStockCommand { PurchaseDeliveryId = change.ReceiptId })).UnwrapValue(),
            "DoApplyAsync");
        // Only Success and AlreadyRegistered count as success, so a replay that finds the receipt
        // already stocked still confirms. Every other known code refuses with a readable reason,
        // and an unknown code fails through ExhaustiveMatch instead of passing silently.
        return result.Code switch
        {
            PurchaseDeliveryStockRegistrationResultCode.Success => Texts.L("Lagt på lager"),
            PurchaseDeliveryStockRegistrationResultCode.AlreadyRegistered => Texts.L("Var allerede på lager"),
            PurchaseDeliveryStockRegistrationResultCode.NotExists => throw new ChangeRefusedException(Texts.L("Modtagelsen findes ikke længere i Sapera")),
            PurchaseDeliveryStockRegistrationResultCode.NotReady or PurchaseDeliveryStockRegistrationResultCode.QuantityIsMissing => throw new ChangeRefusedException(NotReady),
            PurchaseDeliveryStockRegistrationResultCode.StockIsNotUsed => throw new ChangeRefusedException(Texts.L("Lager er ikke benyttet for butikken i Sapera")),
            PurchaseDeliveryStockRegistrationResultCode.DifferentAccountingMetadataRecordsAreUsed => throw new ChangeRefusedException(Texts.L("Modtagelsen hører til et andet regnskab")),
            PurchaseDeliveryStockRegistrationResultCode.DifferentStockMetadataRecordsAreUsed => throw new ChangeRefusedException(Texts.L("Modtagelsen hører til et andet lager")),
            _ => throw ExhaustiveMatch.Failed(result.Code)
        };
    }
}
