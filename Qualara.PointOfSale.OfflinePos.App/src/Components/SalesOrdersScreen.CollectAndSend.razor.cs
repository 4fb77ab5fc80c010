/*
 * Runs the order-level actions of the sales orders screen: payment transfer, serial choice,
 * collection, shipments, payment links, bulk steps on ticked orders and mail, plus the component's
 * setup and teardown. Most single-order actions check that an order is open in _detail, set _busy,
 * clear _error, call a service, then reload _detail so the screen shows the stored state. Failures
 * land in _error: a JalbeZa.OfflineException becomes a fixed offline text and any other exception
 * goes through Errors.Report. Bulk steps walk _ticked one order at a time and fold per-order skips
 * or failures into one message. OnInitializedAsync subscribes to change events and starts a
 * one-minute timer, and Dispose undoes both.
 */
using Qualara.Financial.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// SalesOrdersScreen.razor — the sales orders on <em>this</em> session.
/// </summary>
public partial class SalesOrdersScreen : ComponentBase, IDisposable
{
    /// <summary>Open this order straight away.</summary>
    [Parameter]
    public int? InitialOrderId { get; set; }

    /// <summary>Open the editor with a new order straight away.</summary>
    [Parameter]
    public bool CreateOnOpen { get; set; }

    /// <summary>
    /// When set, OnInitializedAsync stores this delegate in _start and opens the editor with no
    /// order id, so the editor begins from it instead of an empty order.
    /// </summary>
    [Parameter]
    public Func<Task<OrderEdit>>? StartWith { get; set; }

    [Parameter]
    public bool ReadyOnSave { get; set; }

    [Parameter, EditorRequired]
    public EventCallback<string> OnFetchToSale { get; set; }

    [Parameter]
    public EventCallback<int> OnOpenInvoice { get; set; }

    /// <summary>
    /// Reloads after the bulk-invoicing panel closes so the list shows the orders' new states.
    /// </summary>
    private async Task CloseBulkInvoicingAsync()
    {
        _bulkInvoicing = false;
        await ReloadAsync();
    }

    /// <summary>Follow an ordered document to its own editor or its PDF.</summary>
    [Parameter]
    public EventCallback<(DocumentKind Kind, int Id)> OnOpenDocument { get; set; }

    /// <summary>Follow an ordered quote to its own editor.</summary>
    [Parameter]
    public EventCallback<int> OnOpenQuote { get; set; }

    /// <summary>Follow a sale to one of its serial numbers.</summary>
    [Parameter]
    public EventCallback<int> OnOpenInstance { get; set; }

    [Parameter]
    public EventCallback<string> OnPayOnSale { get; set; }

    /// <summary>Flyt betaling: list the invoices the payment can move to.</summary>
    private async Task OpenTransferAsync()
    {
        // Without an open order there is no sales order id to filter the invoice list by.
        if (_detail is not { } order)
        {
            return;
        }

        _busy = true;
        _error = null;
        try
        {
            // An empty search text with the order's id limits the list to invoices for this order,
            // and a non-null _transferInvoices opens the picker.
            _transferInvoices = await InvoiceList.ListAsync("", salesOrderId: order.Summary.Id);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is JalbeZa.OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(exception, nameof(OpenTransferAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>The picked invoice's payment moves here.</summary>
    private async Task TransferPaymentAsync(InvoiceListItem invoice)
    {
        // Cleared before the guard, so the picker closes even when no order is open.
        _transferInvoices = null;
        if (_detail is not { } order)
        {
            return;
        }

        _busy = true;
        _error = null;
        try
        {
            var error = await Orders.TransferPaymentAsync(order.Summary.Id, invoice.Id);
            if (error != null)
            {
                _error = error;
            }
            else
            {
                _message = T.Format("Betalingen er overført til faktura {0}.", invoice.Identifier);
            }
            // A null result from GetAsync keeps the previous detail instead of blanking the panel;
            // the reload runs on both the success and the error path.
            _detail = await Orders.GetAsync(order.Summary.Id) ?? _detail;
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is JalbeZa.OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(exception, nameof(TransferPaymentAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>Start choosing the serial per line.</summary>
    private void StartSerials()
    {
        // An empty map puts the screen in serial-choosing mode, and SaveSerialsAsync sets it back
        // to null when done.
        _serials = [];
    }

    /// <summary>
    /// Handles one line's picker; value is the raw picked value, and itemId keys the map so one
    /// line holds at most one serial.
    /// </summary>
    private void ChooseSerial(int itemId, object? value)
    {
        if (_serials is null || _detail is null)
        {
            return;
        }

        // The pick is kept only if it parses as an int, the line is among the order's missing
        // serials and the id is among the catalog instances for that line's product and variant;
        // the label is stored for display.
        if (int.TryParse(value?.ToString(), out var instanceId)
            && _detail.MissingSerials?.FirstOrDefault(it => it.ItemId == itemId) is { } missing
            && Catalog.Instances(missing.ProductId, missing.VariantId).FirstOrDefault(it => it.Id == instanceId)
            is { } option)
        {
            _serials[itemId] = (instanceId, option.Label);
        }
        else
        {
            // A blank, non-numeric or unknown pick drops any earlier choice for that line.
            _serials.Remove(itemId);
        }
    }

    private async Task SaveSerialsAsync()
    {
        if (_detail is not { } order || _serials is null)
        {
            return;
        }

        _busy = true;
        _error = null;
        _message = null;
        try
        {
            // Sends whatever is in the map, so lines left unpicked are simply absent from the
            // call.
            await Orders.SetSerialsAsync(order.Summary.Id, _serials);
            // Leaves choosing mode only after the save succeeded; on an exception the picks stay
            // so the cashier can retry.
            _serials = null;
            _detail = await Orders.GetAsync(order.Summary.Id) ?? _detail;
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is JalbeZa.OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(exception, nameof(SaveSerialsAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>Afhent or Ikke afhentet on the open order.</summary>
    private async Task CollectAsync(bool reject)
    {
        if (_detail is not { } order)
        {
            return;
        }

        _busy = true;
        _error = null;
        _message = null;

        try
        {
            // reject picks which service call runs; both return an error text or null.
            var error = await (reject
                ? Orders.RejectCollectionAsync(order.Summary.Id)
                : Orders.CollectAsync(order.Summary.Id));
            if (error != null)
            {
                _error = error;
            }
            else
            {
                // _singular is the order caption loaded in OnInitializedAsync, so the message
                // names the document type with its identifier.
                _message = reject
                    ? T.Format("Afhentningen af {0} {1} er afvist.", _singular, order.Summary.Identifier)
                    : T.Format("{0} {1} er afhentet.", _singular, order.Summary.Identifier);
            }

            // Reloads even after a refusal so the buttons match the stored collection state.
            _detail = await Orders.GetAsync(order.Summary.Id) ?? _detail;
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is JalbeZa.OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(exception, nameof(CollectAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    private async Task CollectPaymentAsync()
    {
        // Closes the confirmation first, so it is gone even when no order is open.
        _confirmCollect = false;
        if (_detail is not { } order)
        {
            return;
        }

        _busy = true;
        _error = null;
        try
        {
            var error = await Orders.CollectPaymentAsync(order.Summary.Id);
            if (error != null)
            {
                _error = error;
            }
            else
            {
                _message = T.Format("Betalingen for {0} {1} er hentet.", _singular, order.Summary.Identifier);
            }
            _detail = await Orders.GetAsync(order.Summary.Id) ?? _detail;
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is JalbeZa.OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(exception, nameof(CollectPaymentAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>Switching the list between own orders and the ones to collect here.</summary>
    private async Task ToggleToCollectAsync()
    {
        // The flag flips before the reload so the list queries the other set of orders.
        _toCollectHere = !_toCollectHere;
        // Yielding ends the handler's synchronous part, letting a render pass the new flag to the
        // list before it reloads.
        await Task.Yield();
        // _list is null until the list component is rendered, in which case there is nothing to
        // reload.
        if (_list != null)
        {
            await _list.ReloadAsync();
        }
    }

    /// <summary>Open the store picker over the open order.</summary>
    private Task ChooseCollectAtAsync() =>
        RunAsync(async () => { _collectStores = await Orders.StoresAsync(); });

    /// <summary>Set — or with null remove — the collection store.</summary>
    private Task SetCollectAtAsync(int? organizationalUnitId) =>
        RunAsync(async () =>
        {
            // RunAsync wraps the work, so this guard returns inside it and leaves the store picker
            // open.
            if (_detail is not { } order)
            {
                return;
            }

            // A null unit id removes the collection store from the order.
            await Orders.SetCollectAtAsync(order.Summary.Id, organizationalUnitId);
            // Closing the picker only after the call means a failed save leaves it open.
            _collectStores = null;
            _detail = await Orders.GetAsync(order.Summary.Id) ?? _detail;
        });

    /// <summary>Open the form: the shipping methods, and what the lines weigh.</summary>
    private async Task StartShipmentAsync(int salesOrderId)
    {
        await RunAsync(async () =>
        {
            // Methods and weight are fetched in sequence; the form opens only when both succeed.
            var methods = await Shipments.MethodsAsync();
            var weight = await Shipments.SuggestedWeightAsync(salesOrderId);
            // The first method is preselected, or 0 when the list is empty, and the weight is
            // prefilled in Danish notation, e.g. 2.5 as "2,5".
            _shipment = new ShipmentForm(
                salesOrderId,
                methods,
                methods.FirstOrDefault()?.Id ?? 0,
                weight.ToString("0.###", System.Globalization.CultureInfo.GetCultureInfo("da-DK")));
        });
    }

    /// <summary>Book the shipment at Shipmondo with the entered weight.</summary>
    private async Task CreateShipmentAsync()
    {
        if (_shipment is not { } form)
        {
            return;
        }
        // The weight is entered as text, so it is parsed and range-checked here before any service
        // call.
        var text = form.Weight.Trim();
        // With a comma present, dots are read as thousands separators and the comma as the decimal
        // mark: "1.234,5" becomes 1234.5, which the upper limit then rejects; "2,5" and "2.5" both
        // give 2.5.
        if (!decimal.TryParse(
                text.Contains(',') ? text.Replace(".", "").Replace(',', '.') : text,
                System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture,
                out var kilograms)
            || kilograms <= 0
            || kilograms > 200)
        {
            // Out-of-range or unparsable input stops here and leaves the form open with the text
            // as typed.
            _error = T["Vægten skal være et tal over 0 og højst 200 kg."];
            return;
        }

        await RunAsync(async () =>
        {
            var error = await Shipments.CreateAsync(form.SalesOrderId, form.MethodId, kilograms);
            if (error != null)
            {
                _error = error;
            }
            else
            {
                // The form stays open on a service error so the cashier can change the method or
                // weight.
                _shipment = null;
                _message = T["Forsendelsen er oprettet hos Shipmondo. Labelen kan udskrives nu."];
            }
        });
    }

    /// <summary>Sapera prints the shipping label on the agent cashdesk; this device prints none.</summary>
    private async Task PrintShipmentLabelAsync(int salesOrderId)
    {
        await RunAsync(async () =>
        {
            // The label is sent to this device's agent profile, so a device without one cannot
            // request it.
            if (Agent.ProfileId is not { } agentId)
            {
                _error = T["Kassen er ikke koblet til Sapera som agent, så labelen kan ikke sendes hertil."];
                return;
            }
            var error = await Shipments.PrintLabelAsync(salesOrderId, agentId);
            if (error != null)
            {
                _error = error;
            }
            else
            {
                _message = T["Sapera sender forsendelseslabelen til kassens printer."];
            }
        });
    }

    /// <summary>Send a payment link: the amount to request (the order's total by default).</summary>
    private void StartPaymentLink(SalesOrderListItem order)
    {
        // Prefills the amount form with the total in Danish notation, e.g. 1234.5 as "1234,50",
        // with no thousands separator.
        _paymentLinkAmount = order.Total.ToString("0.00", System.Globalization.CultureInfo.GetCultureInfo("da-DK"));
    }

    /// <summary>Have Sapera send the customer a payment link for the entered amount.</summary>
    private async Task SendPaymentLinkAsync()
    {
        if (_detail is not { } order || _paymentLinkAmount is not { } text)
        {
            return;
        }

        var entered = text.Trim();
        // Same comma-and-dot parsing as the shipment weight, but only a positive amount is
        // required and there is no upper limit.
        if (!decimal.TryParse(
                entered.Contains(',') ? entered.Replace(".", "").Replace(',', '.') : entered,
                System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture,
                out var amount)
            || amount <= 0)
        {
            _error = T["Beløbet skal være et tal over 0."];
            return;
        }

        _busy = true;
        _error = null;
        try
        {
            var error = await Orders.SendPaymentLinkAsync(order.Summary.Id, amount);
            if (error != null)
            {
                _error = error;
            }
            else
            {
                _message = T.Format("Betalingslinket for {0} {1} er sendt til kunden.", _singular, order.Summary.Identifier);
            }
            // Closed after the service answers, even with an error text; only an exception leaves
            // the amount form open.
            _paymentLinkAmount = null;
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is JalbeZa.OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(exception, nameof(SendPaymentLinkAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>Mark every ticked concept Ready; drafts only.</summary>
    private Task SetTickedReadyAsync() =>
        RunAsync(async () =>
        {
            // Counts successes and collects one line per skipped order so the result is reported
            // once.
            var done = 0;
            var skipped = new List<string>();
            foreach (var order in _ticked)
            {
                // Only drafts can be set ready; others are listed as skipped without a service
                // call.
                if (order.State != SalesOrderState.Draft)
                {
                    skipped.Add(T.Format("{0} (ikke kladde)", order.Identifier));
                    continue;
                }

                var error = await Orders.SetReadyAsync(order.Id);
                if (error != null)
                {
                    // A refusal text from the service is kept next to the order's identifier.
                    skipped.Add(order.Identifier + " (" + error + ")");
                }
                else
                {
                    done++;
                }
            }

            // E.g. three ticked orders with one in progress and two drafts give "2 sat klar."
            // followed by the skipped one.
            await AfterTickedStepAsync(T.Format("{0} sat klar.", done), skipped);
        });

    /// <summary>Mark every ticked order work done: Påbegyndt only; one with time
    /// registered on an approved day is skipped instead.</summary>
    private Task MarkTickedWorkDoneAsync() =>
        RunAsync(async () =>
        {
            var done = 0;
            var skipped = new List<string>();
            foreach (var order in _ticked)
            {
                // Only in-progress orders are marked; any other state is skipped with a note.
                if (order.State != SalesOrderState.InProgress)
                {
                    skipped.Add(T.Format("{0} (ikke påbegyndt)", order.Identifier));
                    continue;
                }

                // A non-empty result from completing the order's time trackers means time is
                // registered on an approved day, so the order is skipped and its work state left
                // as is.
                if ((await Trackers.CompleteForSalesOrderAsync(order.Id)).Count > 0)
                {
                    skipped.Add(T.Format("{0} (tidsregistrering på en godkendt dag)", order.Identifier));
                    continue;
                }

                await Orders.MarkWorkDoneAsync(order.Id);
                done++;
            }

            await AfterTickedStepAsync(T.Format("{0} markeret arbejde udført.", done), skipped);
        });

    /// <summary>Shared tail of the ticked bulk steps: report, clear, reload.</summary>
    private async Task AfterTickedStepAsync(string message, IReadOnlyList<string> skipped)
    {
        // The skipped list is appended only when non-empty, joined with commas inside one
        // sentence.
        _message = message + (skipped.Count > 0
            ? " " + T.Format("Sprunget over: {0}.", string.Join(", ", skipped))
            : "");
        // Ticks are cleared before the reload so the next bulk step does not reuse orders whose
        // state just changed.
        await _list.ClearCheckedAsync();
        await ReloadAsync();
    }

    /// <summary>Print the ticked orders, each on its own form: direct on the cashdesk
    /// printer, otherwise the preview on this device.</summary>
    private Task PrintTickedAsync() =>
        RunAsync(async () =>
        {
            var failed = new List<string>();
            foreach (var order in _ticked)
            {
                // Each order is rendered as its own document, titled with the caption and
                // identifier.
                var document = await Reports.SalesOrderAsync(order.Id, _singular + " " + order.Identifier);
                // Without a printer route only the first ticked order is shown as a PDF preview
                // and the loop ends there, so no print result message is set.
                if (!PrintRouter.CanPrint)
                {
                    // The preview is a data URI holding the whole PDF in base64.
                    _preview = "data:application/pdf;base64," + Convert.ToBase64String(document.Pdf);
                    return;
                }

                var error = await PrintRouter.PrintAsync(document);
                if (error != null)
                {
                    failed.Add(order.Identifier + ": " + error);
                }
            }

            if (failed.Count > 0)
            {
                _error = string.Join(" · ", failed);
            }
            else
            {
                // The count is every ticked order, including any listed in the failures.
                _message = T.Format("{0} {1} er sendt til printeren.", _ticked.Count, _plural.ToLowerInvariant());
            }
        });

    /// <summary>Fetch the mail of every ticked order for one shared panel.</summary>
    private Task AskMailTickedAsync() =>
        RunAsync(async () =>
        {
            // Mails are fetched one after another and the panel opens only when all of them
            // loaded.
            var mails = new List<(SalesOrderListItem Order, InvoiceEmail Mail)>();
            foreach (var order in _ticked)
            {
                mails.Add((order, await Orders.EmailAsync(order.Id)));
            }

            _bulkMail = mails;
        });

    /// <summary>Send each ticked order with its own mail; report once.</summary>
    private Task MailTickedAsync() =>
        RunAsync(async () =>
        {
            // The panel closes at once; a null list sends nothing and reports zero.
            var bulk = _bulkMail ?? [];
            _bulkMail = null;
            var sent = 0;
            var failed = new List<string>();
            // Orders without a recipient are left out of the sending and counted below instead.
            foreach (var (order, email) in bulk.Where(it => !string.IsNullOrWhiteSpace(it.Email.To)))
            {
                try
                {
                    // No report id is passed, unlike SendEmailAsync for the open order.
                    await Orders.SendEmailAsync(order.Id, email, null);
                    sent++;
                }
                catch (Exception exception) when (exception is not OutOfMemoryException
                                                    and not JalbeZa.OfflineException)
                {
                    failed.Add(order.Identifier + ": " + Errors.Report(exception, nameof(MailTickedAsync)));
                }
            }

            // E.g. five mails with one blank recipient and four sends give "4 sendt pr. mail." and
            // a note about one skipped.
            var missing = bulk.Count(it => string.IsNullOrWhiteSpace(it.Email.To));
            _message = T.Format("{0} sendt pr. mail.", sent)
                       + (missing > 0 ? " " + T.Format("{0} uden modtager er sprunget over.", missing) : "");
            if (failed.Count > 0)
            {
                _error = string.Join(" · ", failed);
            }
        });

    /// <summary>Open the email panel with the mail the order carries.</summary>
    private Task OpenEmailAsync() =>
        RunAsync(async () =>
        {
            _emailError = null;
            // Assumes an order is open; the panel opens with the mail the service returns for it.
            _email = await Orders.EmailAsync(_detail!.Summary.Id);
        });

    /// <summary>Send the order as the mail's attachment.</summary>
    private async Task SendEmailAsync()
    {
        if (_detail is not { } order || _email is not { } email)
        {
            return;
        }

        _busy = true;
        _emailError = null;
        try
        {
            // The order's report id is sent along, so the attachment is that report.
            await Orders.SendEmailAsync(order.Summary.Id, email, order.ReportId);
            // Closing the panel only on success keeps the entered mail for a retry.
            _email = null;
            _message = T.Format("{0} {1} er sendt til {2}", _singular, order.Summary.Identifier, email.To);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            // Errors, offline ones included, go to the panel's own error field rather than _error,
            // so they show where the mail was typed.
            _emailError = Errors.Report(exception, nameof(SendEmailAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // Subscribed before any await so journal changes during loading still repaint; Dispose
        // removes it.
        Changes.Changed += OnJournalChanged;

        if (CreateOnOpen)
        {
            await NewAsync();
        }

        // Assigned after NewAsync, so when both parameters are set the StartWith values win.
        if (StartWith is { } start)
        {
            _editing = true;
            _editId = null;
            _editLocalId = null;
            _start = start;
            _message = null;
        }

        (_singular, _plural) = await Orders.CaptionsAsync();
        try
        {
            // Collect actions are offered only if some order type supports collection; a failure
            // is logged and leaves the flag at its default.
            _collectTypes = (await Editing.TypesAsync()).Any(it => it.SupportsCollect);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            Errors.Log(exception, nameof(OnInitializedAsync));
        }

        if (InitialOrderId is { } initial)
        {
            await OpenAsync(initial);
        }

        // Left the screen while it was loading: Dispose has already run.
        if (_disposed)
        {
            return;
        }
        Trackers.Changed += OnTrackersChanged;
        // Fires at once and then every minute; InvokeAsync runs the load on the component's
        // dispatcher.
        _workingTick = Time.CreateTimer(
            _ => InvokeAsync(LoadWorkingAsync), null, TimeSpan.Zero, TimeSpan.FromMinutes(1));
    }

    public void Dispose()
    {
        // Set first so an OnInitializedAsync still running sees it after its awaits; unsubscribing
        // a handler that was never added does nothing.
        _disposed = true;
        Changes.Changed -= OnJournalChanged;
        Trackers.Changed -= OnTrackersChanged;
        _workingTick?.Dispose();
    }

    private void OnTrackersChanged() => InvokeAsync(LoadWorkingAsync);

    /// <summary>
    /// Loads who is working on which order, for RowNote.
    /// </summary>
    private async Task LoadWorkingAsync()
    {
        // Skipped offline, so _working keeps its last value.
        if (!Access.IsOnline)
        {
            return;
        }
        try
        {
            _working = await Trackers.WorkingOnOrdersAsync();
            // Called from the timer or an event rather than a UI handler, so the render must be
            // requested explicitly.
            StateHasChanged();
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            Errors.Log(exception, nameof(LoadWorkingAsync));
        }
    }

    /// <summary>The row's status note on its own line: a pending
    /// correction beats time logging, which beats nothing.</summary>
    private string? RowNote(SalesOrderListItem order)
    {
        // A pending journal edit wins over working names, and an order with neither shows no note.
        if (Journal.PendingEdit(order.Id) != null) return T["rettelser venter"];
        // Names of everyone working on the order are joined with commas after a play mark.
        return _working.TryGetValue(order.Id, out var names)
            ? T.Format("▶ {0} arbejder på den", string.Join(", ", names))
            : null;
    }

    /// <summary>A journal change repaints the list badges.</summary>
    private void OnJournalChanged() => InvokeAsync(StateHasChanged);

    /// <summary>
    /// Returns null when the catalog throws InvalidOperationException for the id.
    /// </summary>
    private string? ProductName(int productId)
    {
        try
        {
            return Catalog.GetProduct(productId, null).Name;
        }
        catch (InvalidOperationException)
        {
            return null;
        }
    }

    /// <summary>
    /// Opens the editor with no order and no start delegate, and clears the last message.
    /// </summary>
    private void New()
    {
        _editing = true;
        _editId = null;
        _editLocalId = null;
        _start = null;
        _message = null;
    }

    /// <summary>The customer name without its "X, CVR-nr ..." identification tail (the
    /// customer panel shows the identification).</summary>
    private string CustomerNameOnly(SalesOrderListItem order)
    {
        // Only the text before the first comma is kept; an order without a customer gets the "no
        // customer" text.
        var name = (order.CustomerName ?? T["Ingen kunde"]).Split(',')[0].Trim();
        // E.g. name "42 Store A" with identification "42" becomes "Store A"; the trailing space in
        // the prefix stops "421 Store" from matching.
        if (order.CustomerIdentification is { Length: > 0 } tag && name.StartsWith(tag + " ", StringComparison.Ordinal))
        {
            return name[(tag.Length + 1)..].Trim();
        }
        // A leading number set off with a space is stripped here whatever the identification says.
        var parts = name.Split(' ', 2);
        // E.g. "42 Store A" with a different identification still becomes "Store A"; a single word
        // such as "Store" is returned unchanged.
        return parts is [{ Length: > 0 } first, _] && first.All(char.IsDigit) ? parts[1].Trim() : name;
    }

    /// <summary>Done adding fields: the cashier goes back to the order.</summary>
    private async Task CustomerCardSavedAsync()
    {
        // Closes the card first; the detail is refreshed only when the editor is not open over it.
        _customerCardFor = null;
        if (_detail?.Summary.Id is { } orderId && !_editing)
        {
            await RefreshDetailAsync(orderId);
        }
    }

    private async Task NewAsync()
    {
        // Several cashier operators on one machine — who takes the order?
        var ask = await Editing.OperatorAtCreationAsync(Device.OrganizationalUnitId);
        // When the service asks for an operator, the editor waits for OperatorChosen instead of
        // opening now.
        if (ask.Ask)
        {
            _askOperator = ask;
            return; // the chosen operator starts the editor (OperatorChosen)
        }

        New();
    }

    private void OperatorChosen()
    {
        // Clears the question before opening the editor so the picker closes.
        _askOperator = null;
        New();
    }
}
