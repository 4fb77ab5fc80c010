/*
 * Applies a journaled change to a sales order on the server. Each concrete handler names its
 * change kind, says which order an entry concerns and performs the write in DoApplyAsync.
 * CheckAsync reloads the order, compares its state with the state recorded in the entry's
 * precondition, and then hands over to the per-handler Check. ApplyAsync performs the write, then
 * fetches the order again through the order service and returns the receipt text from the write.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Orders;

/// <summary>
/// Fælles grundlag for en ændring på en ordre: hvad der skal skrives på serveren (<c>Kind</c>),
/// tjek af at ordren ikke er ændret, og genindlæsning af ordren efter skrivningen.
/// </summary>
public abstract class SalesOrderHandlerBase : IChangeHandler
{
    private readonly SaperaSession session;
    private readonly SalesOrderService orders;

    public abstract string Kind { get; }

    protected abstract int OrderId(JournalEntry entry);

    protected abstract Task<string?> DoApplyAsync(JournalEntry entry);

    protected SalesOrderHandlerBase(SaperaSession session, SalesOrderService orders)
    {
        this.session = session;
        this.orders = orders;
    }

    protected SaperaSession Session => session;

    public async Task<PreconditionCheck> CheckAsync(JournalEntry entry)
    {
        var seen = SalesOrderService.Read<OrderPrecondition>(entry.Precondition);

        // A null load means the order is gone, and this is reported as a changed precondition
        // rather than thrown.
        var current = await LoadAsync(OrderId(entry));
        if (current is null)
            return PreconditionCheck.Changed(Texts.L("Ordren findes ikke længere i Sapera"));
        // Only the state is compared here, so any other difference must be caught by an overriding
        // Check.
        if (current.State != seen.State)
            return PreconditionCheck.Changed(Texts.LF("Ordren er ændret i Sapera: den er nu \"{0}\" (var \"{1}\")",
                SalesOrderService.StateName(current.State), SalesOrderService.StateName(seen.State)));

        return Check(entry, current);
    }

    public async Task<string?> ApplyAsync(JournalEntry entry)
    {
        // If the write throws, the order is not fetched again, because the fetch only runs after
        // the write completes.
        var receipt = await DoApplyAsync(entry);

        await orders.FetchAsync(OrderId(entry));

        return receipt;
    }

    /// <summary>Ekstra tjek pr. handler; som standard er ordren i orden.</summary>
    protected virtual PreconditionCheck Check(JournalEntry entry, SalesOrder order) => PreconditionCheck.Ok;

    /// <summary>
    /// The order is loaded with the properties used for editing, inside the session's call wrapper.
    /// </summary>
    protected Task<SalesOrder?> LoadAsync(int orderId) => session.CallAsync(async clients =>
        (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(new GetSalesOrderRequest
        {
            Id = orderId, PropertiesToLoad = SalesOrderProperties.ForEdit.ToOptional()
        })).UnwrapValue().GetValueOrDefault());

    /// <summary>Sender én elementopdatering og returnerer en tekst for resultatet.</summary>
    protected async Task<string?> UpdateAsync(int orderId, IModelUpdateContract<SalesOrder> update)
    {
        var result = await session.CallAsync(async clients =>
            (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().UpdateSalesOrderAsync(
                new UpdateSalesOrderCommand { EntityId = orderId, ModelUpdates = [update] })).UnwrapValue());

        // Duplicates count as already saved, and any code that is not listed falls back to the
        // enum name.
        return result.Code switch
        {
            UpdateSalesOrderResultCode.Success => "Gemt",
            UpdateSalesOrderResultCode.FailedToAllocateOnStock => Texts.L("Gemt (kunne ikke reserveres på lager)"),
            UpdateSalesOrderResultCode.FoundDuplicates => "Var allerede gemt",
            _ => result.Code.ToString()
        };
    }
}
