using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders;

/// <summary>
/// Applies a quantity change to a Sapera sales order. A line that is gone, invoiced or dispatched,
/// or carries a quantity other than the one the change was made against is refused.
/// </summary>
public sealed class ChangeQuantityHandler(SaperaSession session, SalesOrderService orders) : SalesOrderHandlerBase(session, orders)
{
    public override string Kind => "salesorder.changequantity";

    protected override int OrderId(JournalEntry entry) => SalesOrderService.Read<ChangeQuantityChange>(entry.Payload).OrderId;

    // The refusal is due to what the order looks like now, whatever this particular update carries.
    protected override PreconditionCheck Check(JournalEntry entry, SalesOrder order)
    {
        var change = SalesOrderService.Read<ChangeQuantityChange>(entry.Payload);
        // A null item list is treated as empty, which refuses the change as a removed line.
        var line = (order.SalesOrderItems ?? []).FirstOrDefault(it => it.Id == change.ItemId);
        if (line is null)
        {
            return PreconditionCheck.Changed(Texts.LF("Linjen {0} er fjernet i Sapera", change.Name));
        }
        // Any invoiced or dispatched amount, however small, locks the line against quantity
        // changes.
        if (line.InvoicedQuantity != 0m || line.DispatchedQuantity != 0m)
        {
            return PreconditionCheck.Changed(Texts.LF("Linjen {0} er faktureret eller afsendt", change.Name));
        }
        // The comparison is exact on decimals, so 2 and 2.00 match but 2 and 2.001 refuse; this is
        // what stops a change made offline from overwriting an edit made in Sapera meanwhile.
        if (line.Quantity != change.FromQuantity)
        {
            // Quantities show with at most two decimals, so 1.005 displays as 1 and the message
            // may show equal numbers for a real mismatch.
            return PreconditionCheck.Changed(Texts.LF("Antallet på {0} er ændret i Sapera til {1:0.##} (var {2:0.##})", change.Name, line.Quantity, change.FromQuantity));
        }
        return PreconditionCheck.Ok;
    }

    protected override Task<string?> DoApplyAsync(JournalEntry entry)
    {
        var change = SalesOrderService.Read<ChangeQuantityChange>(entry.Payload);
        // Only the quantity is sent; price and the rest of the line stay as Sapera has them.
        return UpdateAsync(change.OrderId, new ChangeSalesOrderItemModelUpdate { ItemId = change.ItemId, Quantity = change.Quantity.ToOptional() });
    }
}
