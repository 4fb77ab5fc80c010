using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Online-first operations on an existing Sales order (Copy / Discard / Abort / Mark completed / Reopen /
/// Move to Draft), mirroring the MAUI client's bottom-bar buttons. Constructed with a <see cref="RegisterAccess"/>;
/// every service-call input is resolved inside the call (deferred resolution).
/// </summary>
public sealed class SalesOrderActions
{
    /// <summary>
    /// Held rather than the session itself, so every call reads access.Session at the moment it
    /// runs.
    /// </summary>
    private readonly RegisterAccess access;

    public SalesOrderActions(RegisterAccess access) => this.access = access;

    /// <summary>Duplicating: always available for a saved order.</summary>
    public static bool CanCopy(SalesOrderListItem order) => order.Id > 0;

    /// <summary>Discarding (cancelling a draft): only drafts.</summary>
    public static bool CanDiscard(SalesOrderListItem order) => order.State == SalesOrderState.Draft;

    /// <summary>Back to Draft (MAUI <c>MoveToDraftAsync</c>): allowed when the order is in progress but
    /// fulfilment has not started; completed rows are locked.</summary>
    public static bool CanMoveToDraft(SalesOrderListItem order) =>
        IsInProgress(order) && order.InvoiceState == SalesOrderInvoiceState.None && order.DispatchState == SalesOrderDispatchState.None;

    /// <summary>Mark as completed: only when everything is delivered + fully invoiced.</summary>
    public static bool CanMarkCompleted(SalesOrderListItem order) =>
        IsInProgress(order) && order.DispatchState == SalesOrderDispatchState.FullyDispatched
                            && order.InvoiceState == SalesOrderInvoiceState.FullyInvoiced;

    /// <summary>Abort: only when there is partial fulfillment (the service re-checks on post).</summary>
    public static bool CanAbort(SalesOrderListItem order) =>
        !CanMarkCompleted(order) &&
        ((IsInProgress(order) && (order.InvoiceState != SalesOrderInvoiceState.None || order.DispatchState != SalesOrderDispatchState.None)) ||
         (order.State == SalesOrderState.Completed && (order.DispatchState != SalesOrderDispatchState.FullyDispatched || order.InvoiceState != SalesOrderInvoiceState.FullyInvoiced)));

    /// <summary>Reopen: only a closed order (Completed).</summary>
    public static bool CanReopen(SalesOrderListItem order) => order.State == SalesOrderState.Completed;

    /// <summary>Creates an editable draft copy and returns its id.</summary>
    public async Task<int> CopyAsync(int id)
    {
        // The service client is resolved inside the callback, once per call, from the container
        // the session hands over. A Failed code means stock could not be reserved for every line
        // and no id is returned.
        var result = await access.Session.CallAsync(
            async clients => (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().CopySalesOrderAsync(new CopySalesOrderCommand { SalesOrderId = id })).UnwrapValue(),
            nameof(CopyAsync));
        // Each result code must have its own arm; a code added on the server reaches
        // ExhaustiveMatch.Failed and throws instead of being passed over.
        return result.Code switch
        {
            CopySalesOrderResultCode.Success => result.SalesOrder.Id,
            CopySalesOrderResultCode.FailedToAllocateOnStock => throw new InvalidOperationException(Texts.L("Kopien kunne ikke reservere lager til alle linjer.")),
            _ => throw ExhaustiveMatch.Failed(result.Code),
        };
    }

    /// <summary>
    /// There is no result code to map here; a refusal can only surface through UnwrapValue or the
    /// session call.
    /// </summary>
    public async Task MoveToDraftAsync(int id) =>
        await access.Session.CallAsync(
            async clients => (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().MoveToDraftAsync(new MoveToDraftCommand { SalesOrderId = id })).UnwrapValue(),
            nameof(MoveToDraftAsync));

    public async Task DiscardAsync(int id)
    {
        // Discard is only offered for drafts, but the server checks again and answers NotDraft if
        // the state changed after the list was loaded.
        var result = await access.Session.CallAsync(
            async clients => (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().DiscardSalesOrderAsync(new DiscardSalesOrderCommand { SalesOrderId = id })).UnwrapValue(),
            nameof(DiscardAsync));
        // The switch gives null on success and a localized message on refusal, so only a refusal
        // throws InvalidOperationException.
        if ((result.Code switch
        {
            DiscardSalesOrderResultCode.Success => null,
            DiscardSalesOrderResultCode.SalesOrderIsNotInDraftState => Texts.L("Kun en kladde kan kasseres."),
            _ => throw ExhaustiveMatch.Failed(result.Code),
        }) is { } failure) throw new InvalidOperationException(failure);
    }

    /// <summary>
    /// CanAbort only screens the listed state. The server still decides and may answer
    /// NothingToAbort, AlreadyCompleted or NotAbortableInState.
    /// </summary>
    public async Task AbortAsync(int id)
    {
        var result = await access.Session.CallAsync(
            async clients => (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().AbortSalesOrderAsync(new AbortSalesOrderCommand { SalesOrderId = id })).UnwrapValue(),
            nameof(AbortAsync));
        // NothingToAbort means invoiced and posted lines are still undelivered, and the message
        // asks the user to deliver them first.
        if ((result.Code switch
        {
            AbortSalesOrderResultCode.Success => null,
            AbortSalesOrderResultCode.InvoicedAndBookedLinesAreNotDispatched => Texts.L("Fakturerede og bogførte linjer er ikke udleveret — udlevér dem først."),
            AbortSalesOrderResultCode.AlreadyCompleted => Texts.L("Ordren er allerede afsluttet."),
            AbortSalesOrderResultCode.WrongState => Texts.L("Ordren kan ikke afbrydes i sin tilstand."),
            _ => throw ExhaustiveMatch.Failed(result.Code),
        }) is { } failure) throw new InvalidOperationException(failure);
    }

    /// <summary>
    /// AlreadyCompleted counts as success, so a repeated call or one racing another register does
    /// not show an error.
    /// </summary>
    public async Task MarkCompletedAsync(int id)
    {
        var result = await access.Session.CallAsync(
            async clients => (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().MarkSalesOrderCompletedAsync(new MarkSalesOrderCompletedCommand { SalesOrderId = id })).UnwrapValue(),
            nameof(MarkCompletedAsync));
        // Open stock reservations and an ePay payment not yet collected both block completion,
        // even when the listed states allowed it.
        if ((result.Code switch
        {
            MarkSalesOrderCompletedResultCode.Success or MarkSalesOrderCompletedResultCode.AlreadyCompleted => null,
            MarkSalesOrderCompletedResultCode.WrongState => Texts.L("Ordren kan ikke afsluttes i sin tilstand."),
            MarkSalesOrderCompletedResultCode.PendingStockReservations => Texts.L("Ordren har reservationer på lager, der ikke er udleveret."),
            MarkSalesOrderCompletedResultCode.EpayPaymentNotCaptured => Texts.L("Betalingen (ePay) er ikke hævet endnu."),
            _ => throw ExhaustiveMatch.Failed(result.Code),
        }) is { } failure) throw new InvalidOperationException(failure);
    }

    /// <summary>
    /// Reopen returns no result code, so nothing here maps a refusal into a message.
    /// </summary>
    public async Task ReopenAsync(int id) =>
        await access.Session.CallAsync(
            async clients => (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().ReopenSalesOrderAsync(new ReopenSalesOrderCommand { SalesOrderId = id })).UnwrapValue(),
            nameof(ReopenAsync));

    /// <summary>
    /// Only InProgress and WorkDone count as in progress. Draft and Completed do
    /// not, so the Can checks must test those states on their own.
    /// </summary>
    private static bool IsInProgress(SalesOrderListItem order) => order.State is SalesOrderState.InProgress or SalesOrderState.WorkDone;
}
