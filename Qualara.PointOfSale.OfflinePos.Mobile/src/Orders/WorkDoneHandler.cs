/*
 * Replays a queued "mark work done" journal entry against the server. The order id is read from
 * the entry payload. The precondition rejects any order that is not in progress. The apply step
 * marks the order done while skipping the done-message update, and it returns a localized status
 * text.
 */
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders;

/// <summary>
/// Replays 'Meld udført' (mark work done). Precondition: the order must still be InProgress
/// — a colleague reporting done, or the dispatcher finishing, makes this Changed.
/// </summary>
public sealed class WorkDoneHandler(SaperaSession session, SalesOrderService orders) : SalesOrderHandlerBase(session, orders)
{
    /// <summary>
    /// This kind string identifies the journal entries that this handler replays.
    /// </summary>
    public override string Kind => "salesorder.workdone";

    protected override int OrderId(JournalEntry entry) => SalesOrderService.Read<WorkDoneChange>(entry.Payload).OrderId;

    /// <summary>
    /// Any state other than InProgress, including an order that is already done, yields Changed
    /// with a localized reason, and the entry is not replayed.
    /// </summary>
    protected override PreconditionCheck Check(JournalEntry entry, Qualara.Financial.Web.ServiceClients.SalesOrder order) =>
        order.State != SalesOrderState.InProgress
        ? PreconditionCheck.Changed(Texts.L("Kun en ordre der er i gang kan meldes udført")) : PreconditionCheck.Ok;

    protected override async Task<string> DoApplyAsync(JournalEntry entry)
    {
        var change = SalesOrderService.Read<WorkDoneChange>(entry.Payload);
        // Skip is set so that the order's done message is left unchanged. The status text is
        // returned only after EnsureSuccessAsync has completed on the call's result.
        await Session.CallAsync(async clients => await clients.Resolve<ISalesOrderApiServiceAsyncClient>().MarkSalesOrderWorkDoneAsync(new()
        {
            SalesOrderId = change.OrderId,
            OnDoneMessageUpdate = new SalesOrderOnDoneMessageUpdate { Skip = true.ToOptional() }.ToOptional()
        })).EnsureSuccessAsync();
        return Texts.L("Meldt udført");
    }
}
