/*
 * Handles editing and actions on sales orders in the screen. It opens an existing order or a
 * locally created draft in the editor, saves through the journal, then reloads the list, refreshes
 * the detail card and picks a status message. Most actions run through RunAsync, which sets the
 * busy flag, clears the error, turns offline failures into a connection message and always
 * re-renders. Invoicing, paying, fetching and work-done steps first pass through AfterTimersAsync,
 * which can park the next step until approved day timers are dealt with. Picker methods return
 * TaskCompletionSource tasks that are completed when the picker reports back.
 */
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components
{
/// <summary>Redigering, handlinger og vælgere for salgsordrer.</summary>
public partial class SalesOrdersScreen
{
    private void EditFromList(int id)
    {
        // En ordre, der stadig rettes på denne kasse, må ikke åbnes igen: det ville
        // bare vælte den anden redigering. "Overtag" i listen er den rigtige vej.
        if (Journal.IsBlocked(id))
            return;

        Edit(id);
    }
    /// <summary>Åbner den valgte salgsordre i redigeringen.</summary>
    private void Edit(int id)
    {
        // Opening an existing order only stores a deferred start function, so the lookup happens
        // when the editor opens and calls _start.
        _editing = true;
        _editId = id;
        // Selve opslaget af ordren står først, når redigeringen åbnes. Ordresiden venter på åbningen.
        _start = () => Journal.EditStartAsync(id);
        // Clearing the local id keeps a draft opened earlier from being passed to SaveCreate or
        // looked up in SavedAsync for this order.
        _editLocalId = null;
        _message = null;
    }

    /// <summary>
    /// A draft that exists only in the journal has no server id, so it is tracked by its local id
    /// instead, and that id is handed back to SaveCreate on each save.
    /// </summary>
    private void EditCreated(CreateOrderChange created)
    {
        _editing = true;
        _editId = null;
        _editLocalId = created.LocalId;
        // Der åbnes for en kopi af skitsens seneste udgave.
        _start = () => Task.FromResult(created.Order.Copy());
        _message = null;
    }

    /// <summary>Gemmer redigeringen og sender straks, hvis der er forbindelse.</summary>
    private async Task SaveAsync(OrderEdit order)
    {
        // An order with an Id is saved as an edit; one without is saved as a create. _savedChange
        // keeps the journal entry id so SavedAsync can read that entry's state afterwards.
        if (order.Id is { } savedId)
            _savedChange = Journal.SaveEdit(order);
        else
        {
            // The order's own organizational unit wins; the device's unit is only the fallback.
            // The returned local id replaces the stored one, so later saves of the same draft pass
            // it back.
            _editLocalId = Journal.SaveCreate(order, order.OrganizationalUnitId ?? Device.OrganizationalUnitId, _editLocalId);

            // The entry id is taken from the pending create with the same local id, or stays null
            // when no pending create matches.
            _savedChange = Journal.PendingCreates()
                .FirstOrDefault(it => it.Change.LocalId == _editLocalId)?.Entry.Id;
        }

        // Offline, the change just stays in the journal; online, the runner is started at once.
        if (Access.IsOnline)
            await OrderRunner.RunAsync();
    }

    /// <summary>Overtager en ikke gennemført ordre.</summary>
    private Task TakeOverAsync(JournalEntry change) => RunAsync(async () =>
    {
        // The take-over note names the earlier user, the current user and the local time as
        // day-month hour:minute.
        Changes.TakeOver(change.Id, T.Format("overtaget fra {0} af {1} {2}",
            change.UserName, Changes.CurrentUser?.Name, DateTime.Now.ToString("dd-MM HH:mm")));

        if (Access.IsOnline)
            await OrderRunner.RunAsync();
        // The list is reloaded so the taken-over entry shows its new state.
        await ReloadAsync();
    });

    /// <summary>Editormeldingen nulstiller detaljemeldingen, så "er gemt" skal sættes her.</summary>
    private Task SavedAsync(OrderEdit order) => RunAsync(async () =>
    {
        // Closing the editor first lets the detail card show the saved order.
        _editing = false;

        // Den gemmes lokalt nu, sendes når der er forbindelse igen. En der er sendt til Sapera, åbnes straks.
        var id = order.Id ?? (_editLocalId is { } localId ? Journal.CreatedOrderId(localId) : null);
        await ReloadAsync();
        // A draft not yet created on the server has no id, so no detail card is opened for it.
        if (id != null)
        {
            // Card data from the previous order is cleared before the new order loads, and
            // LoadWarningsAsync fills it in again in the background.
            _warnings = Array.Empty<string>();
            _invoicing = OrderInvoicing.None;
            _payableInvoice = null;
            await ShowChangedAsync(id.Value);
        }

        // "Klar til afhentning" på en nyoprettet ordre sættes først nu, den fandtes ikke endnu da
        // editoren gemte den. Fejler det, står ordren stadig til godkendelse, og det kan siges.
        if (ReadyOnSave && !_madeReady && _detail?.Summary is { State: SalesOrderState.Draft } summary
            && Access.IsOnline)
        {
            // The flag is set before the call, so this step is not repeated while the flag stays
            // set, even when the call returns an error.
            _madeReady = true;
            if (await Orders.SetReadyAsync(summary.Id) is { } readyError)
                _error = readyError;
            await ShowChangedAsync(summary.Id);
            await ReloadAsync();
        }

        // The message follows the journal entry and the id. Changed or Rejected gives an error
        // with the entry's message. Pending, or no id at all, gives the stored-on-device text.
        // Otherwise the saved text with the identifier is shown. A draft created offline has no
        // id, so it gets the device text, and any error from the ready step is kept.
        var pending = _savedChange is { } changeId ? Changes.Find(changeId) : null;
        (_message, _error) = pending is { State: JournalState.Changed or JournalState.Rejected }
            ? (null, T.Format("{0} blev ikke gemt i Sapera: {1}", _singular, pending.Message))
            : pending is { State: JournalState.Pending } || id == null
                ? (T.Format("{0} er gemt på kassen og sendes til Sapera, når der er forbindelse.", _singular), _error)
                : (T.Format("{0} {1} er gemt.", _singular, _detail?.Summary.Identifier), _error);
    });

    /// <summary>Prøver en ordre igen, der er blevet afvist.</summary>
    private Task RetryAsync(Guid changeId) => RunAsync(async () =>
    {
        // ignorePrecondition: true is passed, then the runner is started right away when online.
        Changes.Retry(changeId, ignorePrecondition: true);
        if (Access.IsOnline)
            await OrderRunner.RunAsync();

        await ReloadAsync();
    });

    /// <summary>Henter en ordre til detaljen og giver advarslerne med.</summary>
    private async Task ShowChangedAsync(int id)
    {
        _detail = await Orders.GetAsync(id);
        // The background load is not awaited; LoadWarningsAsync catches and logs its own failures.
        _ = LoadWarningsAsync(id);
    }

    private Task OpenAsync(int id) => RunAsync(async () =>
    {
        // The preview and card data of the previous order are cleared, so stale warnings or
        // invoice buttons don't show while the new order loads.
        _preview = null;
        _warnings = Array.Empty<string>();
        _invoicing = OrderInvoicing.None;
        _payableInvoice = null;
        _detail = await Orders.GetAsync(id);

        // The back place is only recorded when the order was found.
        if (_detail != null)
            Trail.Here(new BackPlace(PosPage.SalesOrders, _singular + " " + _detail.Summary.Identifier, id));

        _ = LoadWarningsAsync(id);
        _ = LoadShipmondoAsync();
    });

    /// <summary>Henter, om Shipmondo er sat op, og om en ordretype understøtter afhentning.
    /// Kaldes i baggrunden.</summary>
    private async Task LoadShipmondoAsync()
    {
        try
        {
            _shipmondo = await Shipments.IsSetUpAsync();
            _collectTypes = (await Editing.TypesAsync()).Any(it => it.SupportsCollect);
            // This runs in the background outside the render flow, so the re-render is marshalled
            // through InvokeAsync.
            await InvokeAsync(StateHasChanged);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // On failure the earlier flag values stay and the error is only logged.
            Errors.Log(ex);
        }
    }

    /// <summary>Kaldes, når ordrekortet lukkes.</summary>
    [Parameter] public EventCallback OnClosed { get; set; }

    /// <summary>Lukker kortet og melder det videre.</summary>
    private Task CloseCardAsync()
    {
        _detail = null;
        // Clears the back place that OpenAsync recorded for this order.
        Trail.Here(null);
        return OnClosed.InvokeAsync();
    }

    private async Task OpenDispatchAsync(int orderId)
    {
        _busy = true;
        try
        {
            var lines = await Orders.DispatchLinesAsync(orderId);
            // Quantities from a previously opened order are removed; each line then starts at its
            // remaining quantity.
            _dispatchQuantities.Clear();
            foreach (var line in lines)
                _dispatchQuantities[line.ItemId] = line.Remaining;
            // The dispatch state is assigned only after the lines load, so a failed fetch leaves
            // earlier dispatch state untouched.
            _dispatchLines = lines;
            _dispatchOrder = orderId;
            _dispatchError = null;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = ex is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex);
        }
        finally
        {
            _busy = false;
        }
    }

    private void SetDispatchQuantity(DispatchLine line, ChangeEventArgs e)
    {
        // Comma decimals are accepted: "2,5" becomes "2.5" and parses to 2.5. The result is
        // clamped to 0 through Remaining, so with 3 remaining an input of "5" gives 3. Unparsable
        // or empty text gives 0.
        var text = e.Value?.ToString()?.Trim().Replace(',', '.') ?? "";
        _dispatchQuantities[line.ItemId] = decimal.TryParse(
            text, System.Globalization.NumberStyles.Number,
            System.Globalization.CultureInfo.InvariantCulture, out var qty)
            ? Math.Clamp(qty, 0, line.Remaining) : 0;
    }

    private async Task DispatchAsync(int orderId)
    {
        _busy = true;
        _dispatchError = null;
        try
        {
            // The whole quantity map is sent, including lines set to 0.
            await Orders.DispatchAsync(orderId, _dispatchQuantities);
            // Clearing the lines closes the dispatch panel only on success.
            _dispatchLines = null;
            _message = T["Leveringen er lavet i Sapera."];
            // The detail is refreshed only if this order is still shown; the list is always
            // reloaded.
            await RefreshDetailAsync(orderId);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Errors go to the dispatch panel instead of the screen error, and the panel stays
            // open for another try.
            _dispatchError = ex is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex);
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>
    /// Paying needs a handler, sale permission, and either an order that can be completed or an
    /// invoice that is already payable.
    /// </summary>
    private bool CanPay => OnPayOnSale.HasDelegate && Access.Permissions.Sale
        && (_invoicing.CanComplete || _payableInvoice != null);

    private Task PayAsync() => AfterTimersAsync(async () =>
    {
        var order = _detail!.Summary;
        // The order is completed only when invoicing allows it; either way, the payable invoice is
        // looked up next.
        if (_invoicing.CanComplete)
            await Orders.CompleteAsync(order.Id);

        // Den faktura, der nu kan betales, sendes videre til salget.
        if (await Orders.PayableInvoiceAsync(order.Id) is { } invoiceId)
        {
            await OnPayOnSale.InvokeAsync(invoiceId);
            // Returning here skips reopening the card, since the sale takes over.
            return;
        }

        _message = T.Format("{0} {1} har ingen faktura at betale.", _singular, order.Identifier);
        await OpenAsync(order.Id);
    });

    private Task InvoiceAsync(bool complete) => AfterTimersAsync(async () =>
    {
        OrderCompletionQuestion? question = null;
        var order = _detail!.Summary;
        // complete chooses between completing and plain invoicing; both return the invoice id used
        // below.
        var invoiceId = complete ? await Orders.CompleteAsync(order.Id) : await Orders.InvoiceAsync(order.Id);
        _message = complete ? T.Format("{0} {1} er afsluttet og faktureret.", _singular, order.Identifier)
            : T.Format("{0} {1} er faktureret.", _singular, order.Identifier);
        await ReloadAsync();

        // Er der ved afslutningen et spørgsmål til sælgeren, stilles det først; ellers åbnes fakturaen.
        if (complete && (question = await Orders.CompletionQuestionAsync(order.Id, invoiceId)) != null)
            _askCompletion = (order, invoiceId, question);
        else
            await OpenInvoiceAsync(order.Id, invoiceId);
    });

    private async Task OpenInvoiceAsync(int orderId, int? invoiceId)
    {
        // With no invoice id or no handler, the order card is reopened instead.
        if (invoiceId is { } kind && OnOpenInvoice.HasDelegate)
            await OnOpenInvoice.InvokeAsync(kind);
        else
            await OpenAsync(orderId);
    }

    /// <summary>Sælgerens svar paa spoergsmaalet om afsluttelsen.</summary>
    private Task AnswerCompletionAsync(bool complete) => RunAsync(async () =>
    {
        // Guards against an answer arriving when no question is pending, such as a second click.
        if (_askCompletion is not { } asked)
            return;
        var (order, invoiceId, _) = asked;
        // Cleared before any await, so a repeated answer returns at the guard above.
        _askCompletion = null;

        if (complete)
        {
            await Actions.MarkCompletedAsync(order.Id);
            _message = T.Format("{0} {1} er afsluttet.", _singular, order.Identifier);
            await ReloadAsync();
        }
        // The invoice is opened whatever the answer was.
        await OpenInvoiceAsync(order.Id, invoiceId);
    });

    /// <summary>Henter advarsler, fakturering og faktura til betaling for den viste ordre.</summary>
    private async Task LoadWarningsAsync(int id)
    {
        // Offline, the card keeps the cleared values set by its caller.
        if (!Access.IsOnline)
            return;

        try
        {
            var warnings = await Orders.WarningsAsync(id);
            var invoicing = await Orders.InvoicingAsync(id);
            var payableInvoice = await Orders.PayableInvoiceAsync(id);
            // The results are applied only if the same order is still shown. If order 5 is opened
            // and then order 7, late results for 5 are dropped.
            if (_detail?.Summary.Id == id)
            {
                _warnings = warnings;
                _invoicing = invoicing;
                _payableInvoice = payableInvoice;
                await InvokeAsync(StateHasChanged);
            }
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            Errors.Log(ex);
        }
    }

    private Task PrintAsync() => RunAsync(async () =>
    {
        var order = _detail!;
        var document = await Reports.SalesOrderAsync(
            order.Summary.Id, _singular + " " + order.Summary.Identifier, order.ReportId);
        // The print call returns a message or null, and null falls back to the sent-to-printer
        // text. Without a printer, the PDF is shown as a base64 data URL preview.
        if (PrintRouter.CanPrint)
            _message = await PrintRouter.PrintAsync(document) ?? T.Format("{0} {1} er sendt til printeren.",
                _singular, order.Summary.Identifier);
        else
            _preview = "data:application/pdf;base64," + Convert.ToBase64String(document.Pdf);
    });

    /// <summary>Mærker ordren som klar.</summary>
    private Task SetReadyAsync() => RunAsync(async () =>
    {
        var id = _detail!.Summary.Id;
        // Readiness reports failure as an error text instead of throwing, so the card and list are
        // refreshed in both cases.
        if (await Orders.SetReadyAsync(id) is { } error)
            _error = error;
        else
            _message = T.Format("{0} {1} er sat klar.", _singular, _detail.Summary.Identifier);

        await ShowChangedAsync(id);
        await ReloadAsync();
    });

    /// <summary>Lukker redigeringen og fortsætter med et trin.</summary>
    private async Task EditorStepAsync(Func<Task> step)
    {
        // Closing the editor before the step lets its result show on the detail card.
        _editing = false;
        await step();
    }

    /// <summary>Lukker redigeringen og udfører en handling på ordren.</summary>
    private async Task EditorActionAsync(OrderAction action)
    {
        _editing = false;
        await OrderActionAsync(action);
    }

    // --- Handlinger ---

    private Task OrderActionAsync(OrderAction action) => RunAsync(async () =>
    {
        // Any pending confirmation is cleared before the action runs.
        _confirmAction = null;
        var order = _detail!.Summary;
        var orderId = order.Id;
        switch (action)
        {
            case OrderAction.Copy:
                // Copy switches orderId to the new order, so the card then shows the copy rather
                // than the original.
                orderId = await Actions.CopyAsync(order.Id);
                _message = T.Format("{0} {1} er kopieret.", _singular, order.Identifier);
                break;
            case OrderAction.MoveToDraft:
                await Actions.MoveToDraftAsync(order.Id);
                _message = T.Format("{0} {1} er tilbage som kladde.", _singular, order.Identifier);
                break;
            case OrderAction.Discard:
                await Actions.DiscardAsync(order.Id);
                _message = T.Format("{0} {1} er kasseret.", _singular, order.Identifier);
                break;
            case OrderAction.Abort:
                await Actions.AbortAsync(order.Id);
                _message = T.Format("{0} {1} er afbrudt.", _singular, order.Identifier);
                break;
            case OrderAction.MarkCompleted:
                await Actions.MarkCompletedAsync(order.Id);
                _message = T.Format("{0} {1} er afsluttet.", _singular, order.Identifier);
                break;
            case OrderAction.Reopen:
                await Actions.ReopenAsync(order.Id);
                _message = T.Format("{0} {1} er genåbnet.", _singular, order.Identifier);
                break;
            default:
                // An unhandled action value throws, and RunAsync turns that into a reported error.
                throw ExhaustiveMatch.Failed(action);
        }
        await ShowChangedAsync(orderId);
        await ReloadAsync();
    });

    private Task WorkDoneAsync() => AfterTimersAsync(async () =>
    {
        var id = _detail!.Summary.Id;
        await Orders.MarkWorkDoneAsync(id);
        _message = T.Format("{0} {1}: arbejde udført.", _singular, _detail.Summary.Identifier);
        await ShowChangedAsync(id);
        await ReloadAsync();
    });

    private Task ReadyForBulkInvoicingAsync() => AfterTimersAsync(async () =>
    {
        var order = _detail!.Summary;
        // The whole summary is passed here, not just the id.
        await Orders.MarkReadyForBulkInvoicingAsync(order);
        _message = T.Format("{0} {1}: klar til samlet fakturering.", _singular, order.Identifier);
        await ShowChangedAsync(order.Id);
        await ReloadAsync();
    });

    /// <summary>Henter ordren til salget, når ordrens timere er afsluttet.</summary>
    private Task FetchToSaleAsync(string identifier)
        => AfterTimersAsync(() => OnFetchToSale.InvokeAsync(identifier));

    /// <summary>Afslutter først ordrens timere; er der godkendte dagstimere, spørges der, før
    /// der fortsættes.</summary>
    private Task AfterTimersAsync(Func<Task> then) => RunAsync(async () =>
    {
        // Any continuation parked earlier is dropped before the timers are completed again.
        _approvedDayTimers = null;
        var approved = await Trackers.CompleteForSalesOrderAsync(_detail!.Summary.Id);
        // When approved day timers come back, the continuation is parked with them and runs only
        // through DeleteApprovedDayTimersAsync.
        if (approved.Count > 0)
            _approvedDayTimers = (approved, then);
        else
            await then();
    });

    private Task DeleteApprovedDayTimersAsync() => RunAsync(async () =>
    {
        // This must only follow AfterTimersAsync having parked timers; the timers are deleted
        // before the continuation runs.
        var (trackers, then) = _approvedDayTimers!.Value;
        _approvedDayTimers = null;
        await Trackers.DeleteAsync(trackers.ToArray());
        await then();
    });

    // --- Vælger og hjælpere ---

    private Task<CustomerInfo?> PickCustomerAsync()
    {
        // A pick still open is completed with null so its caller isn't left waiting forever.
        _customerPick?.TrySetResult(null);
        _customerPick = new TaskCompletionSource<CustomerInfo?>();
        StateHasChanged();
        return _customerPick.Task;
    }

    private void CustomerPicked(CustomerListItem? customer)
    {
        // The field is cleared before the result is set, so a new pick started by the awaiting
        // caller is not wiped out.
        var pick = _customerPick;
        _customerPick = null;
        // En kunde, der kun findes på kassen, giver intet valg.
        pick?.TrySetResult(customer is { IsOnDevice: false } ? customer.ToCustomerInfo() : null);
    }

    private Task<ProductHit?> PickProductAsync()
    {
        _productPick?.TrySetResult(null);
        _productPick = new TaskCompletionSource<ProductHit?>();
        StateHasChanged();
        return _productPick.Task;
    }

    private void ProductPicked(ProductHit? product)
    {
        var pick = _productPick;
        _productPick = null;
        pick?.TrySetResult(product);
    }

    /// <summary>Kreatoren åbnes her, hvor ordren redigeres. Et igangværende opslag afbrydes.</summary>
    private Task<CustomerInfo?> CreateCustomerAsync(CustomerDraft draft)
    {
        // As with the pickers, an open create request is ended with null before the new draft
        // replaces it.
        _customerCreate?.Item2.TrySetResult(null);
        _customerCreate = (draft, new TaskCompletionSource<CustomerInfo?>());
        StateHasChanged();
        return _customerCreate.Value.Item2.Task;
    }

    private void CustomerCreated(CustomerInfo? customer)
    {
        var pick = _customerCreate;
        _customerCreate = null;
        pick?.Item2.TrySetResult(customer);
    }

    private decimal? CostPrice(int productId, int? variantId)
    {
        try
        {
            var product = Catalog.GetProduct(productId, variantId);
            // The variant cost price wins, and the product cost price is the fallback.
            return product.VariantCostPrice ?? product.ProductCostPrice;
        }
        catch (InvalidOperationException)
        {
            // Varen mangler i kataloget (fjernet varegruppe): som var den der ikke, ikke en forkert kostpris.
            return null;
        }
    }

    private decimal? VatRate(int productId, int? variantId)
    {
        // A product missing from the catalog gives no VAT rate rather than a wrong one.
        try { return Catalog.GetProduct(productId, variantId).Accounting.VatRate; }
        catch (InvalidOperationException) { return null; }
    }

    /// <summary>
    /// Without a list component there is nothing to reload.
    /// </summary>
    private Task ReloadAsync() => _list?.ReloadAsync() ?? Task.CompletedTask;

    /// <summary>Opdaterer detaljen og listen, når ordren ændres udefra (et varsel).</summary>
    private async Task RefreshDetailAsync(int orderId)
    {
        try
        {
            if (_detail?.Summary.Id == orderId)
            {
                // If the order can't be fetched, the detail already shown is kept.
                _detail = await Orders.GetAsync(orderId) ?? _detail;
                _ = LoadWarningsAsync(orderId);
            }
            await ReloadAsync();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            Errors.Log(ex);
        }
    }

    private async Task RunAsync(Func<Task> action)
    {
        _busy = true;
        // Only the error is cleared at the start, so messages set by the action survive and
        // earlier messages stay until replaced.
        _error = null;
        try
        {
            await action();
        }
        catch (OfflineException)
        {
            // Offline failures get a fixed text naming the plural order kind instead of the
            // exception report.
            _error = T.Format("Sapera kan ikke nås lige nu. {0} kræver forbindelse.", _plural);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = Errors.Report(ex);
        }
        finally
        {
            _busy = false;
            // The screen re-renders after every action, whether it succeeded or failed.
            StateHasChanged();
        }
    }
}
}
