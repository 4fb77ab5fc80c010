using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Payments;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class PosScreen
{
    private void CardPaymentFromPanel((decimal Amount, PaymentOption Option) payment) =>
        StartCardPayment(payment.Amount, payment.Option.DisplayName, payment.Option.SystemName);

    /// <summary>Books a card payment - charged on the terminal when one is configured, booked outside the
    /// system otherwise.</summary>
    private void StartCardPayment(decimal amount, string displayName, string systemName)
    {
        // A zero amount books nothing and does not occupy the terminal.
        if (amount == 0)
        {
            return;
        }

        // Only one terminal payment may run at a time.
        if (_terminalPayment is not null)
        {
            Toast(T["Terminalen er i gang med en betaling"]);
            return;
        }

        if (!Terminal.IsConfigured)
        {
            Sale.AddPayment(PaymentKind.Card, amount, displayName, systemName);
            return;
        }

        // a terminal that can resume gets its reference from the sale, so the payment can be asked about again
        if (Terminal.CanResume)
        {
            _terminalPayment = (amount, displayName, systemName, Sale.CardPaymentStarting(amount, displayName, systemName), false);
            return;
        }

        // A terminal that cannot resume gets a one-off reference of 32 hex digits, with no pending
        // card payment recorded on the sale.
        _terminalPayment = (amount, displayName, systemName, Guid.NewGuid().ToString("N"), false);
    }

    /// <summary>Asks the terminal again about the card payment pending on the sale, with its original reference.</summary>
    private void ResumeCardPayment()
    {
        if (Sale.CardPayment is { } payment)
        {
            // The final true marks the request as a resume, so the terminal is asked again instead
            // of charging anew.
            _terminalPayment = (payment.Amount, payment.DisplayName, payment.PaymentOptionSystemName, payment.OperationId, true);
        }
    }

    /// <summary>Applies the terminal's answer - an approval is booked on the pending card payment or as a
    /// payment of its own; any other answer ends the pending card payment.</summary>
    private void TerminalPaymentDone(TerminalResult? result)
    {
        // An approval only counts while a request is pending. A late answer after the request was
        // cleared is neither booked nor ends anything.
        if (_terminalPayment is { } request && result?.Outcome is TerminalOutcome.Approved)
        {
            // The terminal's card name is added to the label only when it differs from the option
            // name. For example, "Kort" with the card name "Visa" gives "Kort (Visa)".
            var label = result.CardName is { } name && name != request.DisplayName
                ? $"{request.DisplayName} ({name})"
                : request.DisplayName;

            // The approval is booked on the pending card payment only when the sale's reference
            // matches this request. A terminal that cannot resume uses a fresh reference that
            // never matches, so the amount is booked as a payment of its own.
            if (Sale.CardPayment?.OperationId == request.ClientReference)
            {
                Sale.CardPaymentApproved(label, result.TransactionId, result.CustomerReceipt);
            }
            else
            {
                Sale.AddPayment(PaymentKind.Card, request.Amount, label, request.SystemName, result.TransactionId, null, result.CustomerReceipt);
            }

            Toast(result.CardName is {} cardName ? T.Format("Godkendt · {0}", cardName) : T["Godkendt"]);
        }
        else if (Sale.CardPayment?.OperationId == _terminalPayment?.ClientReference)
        {
            Sale.CardPaymentEnded();
        }

        // The request is cleared before the sale may complete, so a new payment can start as soon
        // as this answer has been applied.
        _terminalPayment = null;

        // a sale the approval settled completes by itself
        if (result?.Outcome is TerminalOutcome.Approved && Sale.CanCompleteAutomatically)
        {
            SaleCompleted(Sale.Complete());
        }
    }

    private void SetAcquisition(SaleAcquisition acquisition)
    {
        _acquisitionDialog = false;
        Sale.SetAcquisition(acquisition);
    }

    private void Resume(int slot)
    {
        _resumeDialog = false;
        if (!Sale.Fetch(slot))
        {
            Toast(T["Salget kunne ikke hentes (kurven er ikke tom)"]);
        }
    }

    /// <summary>Asks Sapera for the reserved sales and for the ones left unfinished.</summary>
    private async Task LoadReservationsAsync()
    {
        try
        {
            _reservations = await History.ReservedAsync();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            Errors.Log(ex);
            _reservations = [];
            // Being offline is told apart from other failures so the cashier can see the cause.
            _resumeError = ex is OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : T["De reserverede salg kunne ikke hentes fra Sapera."];
        }

        // unfinished sales are an extra surface - a request that cannot be answered just leaves them unlisted
        try
        {
            _unfinished = await History.UnfinishedAsync();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            Errors.Log(ex);
            _unfinished = [];
        }

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>Closes an unfinished sale in Sapera, without loading it.</summary>
    private Task CompleteUnfinishedAsync(UnfinishedSale sale) => UnfinishedActionAsync(async () =>
    {
        await History.CompleteAsync(sale.SaperaId);
        Toast(T.Format("Salg {0} er afsluttet i Sapera", sale.Number));
    });

    /// <summary>Deletes an unfinished sale from Sapera after a second click - a refusal from Sapera is
    /// reported instead.</summary>
    private Task DiscardUnfinishedAsync(UnfinishedSale sale) => _confirmDiscard == sale.SaperaId
        ? UnfinishedActionAsync(async () =>
        {
            var refusal = await History.DiscardAsync(sale.SaperaId);
            // A refusal returned by Sapera is shown on the dialog; it is not thrown.
            if (refusal is not null)
            {
                _resumeError = refusal;
            }
            else
            {
                Toast(T.Format("Salg {0} er kasseret i Sapera", sale.Number));
            }
        })
        : Task.FromResult(_confirmDiscard = sale.SaperaId);

    /// <summary>Finalizes or refunds the payments still in progress on an unfinished sale.</summary>
    private Task HandleUnfinishedPaymentsAsync(UnfinishedSale sale, bool completed) => UnfinishedActionAsync(async () =>
    {
        if (!await History.HandleInProgressAsync(sale, completed))
        {
            _resumeError = T["Der er uafsluttede betalinger"];
        }
    });

    /// <summary>Runs an action that knows its own outcome message, then reloads the unfinished list - busy on
    /// the screen while it runs, the Sapera failure words reported, reservations untouched.</summary>
    private async Task UnfinishedActionAsync(Func<Task> action)
    {
        _unfinishedBusy = true;
        // Any earlier message is cleared so that only this action's outcome is shown.
        _resumeError = null;
        try
        {
            await action();
            // The discard mark is cleared and the list reloaded only after the action succeeds.
            // After a failure the list and the mark stay as they were.
            _confirmDiscard = null;
            _unfinished = await History.UnfinishedAsync();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _resumeError = ex is OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(ex);
        }
        finally
        {
            _unfinishedBusy = false;
        }
    }

    /// <summary>Fetches Sapera's lend-out sheet for an outlent sale and shows it as the receipt.</summary>
    private async Task ShowLendOutSheetAsync(int saleId)
    {
        _resumeError = null;
        try
        {
            var sheet = await History.LendOutSheetAsync(saleId);
            // An empty sheet means Sapera has nothing to show. The dialog stays open with a
            // message and no empty receipt is shown.
            if (sheet.Count == 0)
            {
                _resumeError = T["Sapera har ingen udlånsseddel til salget."];
                return;
            }

            _resumeDialog = false;
            _receipt = sheet;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _resumeError = ex is OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(ex);
        }
    }

    /// <summary>Resumes a reserved sale into an empty basket and shows the sale screen.</summary>
    private async Task ResumeFromReservationsAsync(SaleSummary reserved)
    {
        if (!Sale.IsEmpty)
        {
            Toast(T["Afslut eller parkér det igangværende salg først"]);
            return;
        }

        await ResumeReservationAsync(reserved);

        // The message a resume attempt left behind decides whether the sale screen opens.
        // ResumeReservationAsync clears it first, so a stale message cannot block the switch.
        if (_resumeError is { } problem)
        {
            Toast(problem);
        }
        else
        {
            _page = PosPage.Sale;
        }
    }

    /// <summary>Hands a reservation to the sale. A sale Sapera no longer reserves refreshes the list, and
    /// the problems Sapera reports are shown instead. On success the dialog closes.</summary>
    private async Task ResumeReservationAsync(SaleSummary reserved)
    {
        // A summary without a Sapera id cannot be fetched, so nothing happens and no message is
        // shown.
        if (reserved.SaperaId is not { } saperaId)
        {
            return;
        }

        _resumeError = null;

        try
        {
            var reservation = await History.ReservationAsync(saperaId);
            if (reservation is null)
            {
                _resumeError = T.Format("Salg {0} er ikke reserveret længere.", reserved.Number);
                // The list is refreshed in the background without being awaited, so the message is
                // set before the reload finishes.
                LoadReservationsAsync();
                return;
            }

            if (reservation.Problems.Count > 0)
            {
                _resumeError = string.Join(" · ", reservation.Problems);
                return;
            }

            if (!Sale.ResumeReservation(reservation.SaleId, reservation.Customer, reservation.Lines))
            {
                _resumeError = T["Salget er allerede hentet (parkeret), eller kurven er ikke tom."];
                return;
            }

            _resumeDialog = false;
            Toast(T.Format("Salg {0} er hentet - reservationen i Sapera slippes, når salget er afsluttet", reservation.Identifier));
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _resumeError = ex is OfflineException
                ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(ex);
        }
    }

    private async Task MoveToProductionAsync()
    {
        // The checks run in order and only the first problem found is shown.
        var wrong = Sale.IsEmpty || Sale.Lines.Count == 0 ? T["Salget er tomt."]
            : Sale.Payments.Count > 0 ? T["Fjern betalingerne først - et salg med betalinger kan ikke flyttes til produktion."]
            : Sale.HasCharges ? T["Fakturabetalinger kan ikke flyttes til produktion - fjern dem først."]
            : null;

        if (wrong is not null)
        {
            Toast(wrong);
            return;
        }

        // The move yields a slot and a ticket when it succeeds; anything else means the sale
        // stayed in the basket.
        if (Sale.MoveToProduction() is not (var slot, var ticket))
        {
            Toast(T["Salget kunne ikke flyttes til produktion."]);
            return;
        }

        Toast(T.Format("Salget er flyttet til produktion (plads {0})", slot));
        // The screen is reset before printing, so a slow printer does not hold up the next sale.
        ShowStartSale();

        // the production sheet goes to the kitchen printer, to the receipt printer when there is none
        var error = Kitchen.Current is not null ? await Kitchen.PrintAsync(ticket)
            : Printer.Current is not null ? await Printer.PrintAsync(ticket)
            : T["Kassen har ingen printer til produktionsarket."];

        if (error is not null)
        {
            Toast(error);
        }
    }

    /// <summary>Lends the sale out in Sapera - a sale event that keeps the goods there, handed over already.
    /// A cash sale (payments or charges) cannot lend goods out, and lending needs the register online.</summary>
    private async Task LendOutAsync()
    {
        // The conditions are checked in order and the first one that fails is reported. Online is
        // checked before the payment conditions, so an offline register reports that first.
        var wrong = Sale.IsEmpty || Sale.Lines.Count == 0 ? T["Salget er tomt."]
            : Sale.Customer is null ? T["Vælg kunden, der låner, først."]
            : !Access.IsOnline ? T["Udlån kræver forbindelse til Sapera."]
            : Sale.Payments.Count > 0 ? T["Fjern betalingerne først - et salg med betalinger kan ikke lånes ud."]
            : Sale.HasCharges ? T["Fakturabetalinger kan ikke lånes ud - fjern dem først."]
            : Sale.GiftCardLines.Count > 0 ? T["Gavekort kan ikke lånes ud."]
            : Sale.SalesOrders.Count > 0 ? T["Et salg med en hentet salgsordre kan ikke lånes ud."]
            : null;

        if (wrong is not null)
        {
            Toast(wrong);
            return;
        }

        // The lend-out is queued in the outbox. The unsent count is refreshed before the sync, and
        // the sync then sends it.
        Sale.CompleteAsLendOut();
        _unsent = Outbox.CountUnsent();

        Toast(T["Salget lånes ud i Sapera"]);
        ShowStartSale();

        await SyncNow();
    }

    /// <summary>Keeps the sale as a reservation in Sapera, to be fetched again with Genoptag - it needs the
    /// register online and a sale without payments, charges, gift cards or fetched sales orders.</summary>
    private async Task ReserveAsync()
    {
        var wrong = Sale.IsEmpty || Sale.Lines.Count == 0 ? T["Salget er tomt."]
            : !Access.IsOnline ? T["Reserver kræver forbindelse til Sapera."]
            : Sale.Payments.Count > 0 ? T["Fjern betalingerne først - et salg med betalinger kan ikke reserveres."]
            : Sale.Charges.Count > 0 ? T["Fakturabetalinger kan ikke reserveres - fjern dem først."]
            : Sale.GiftCardLines.Count > 0 ? T["Gavekort kan ikke reserveres."]
            : Sale.SalesOrders.Count > 0 ? T["Et salg med en hentet salgsordre kan ikke reserveres."]
            : null;

        if (wrong is not null)
        {
            Toast(wrong);
            return;
        }

        // The reservation is queued like a lend-out and sent by the sync that follows.
        Sale.CompleteAsReservation();
        _unsent = Outbox.CountUnsent();

        Toast(T["Salget reserveres i Sapera - hent det igen med Genoptag"]);
        ShowStartSale();

        await SyncNow();
    }

    private void SavePayout((decimal Amount, string Method, PaymentOption Option) payout)
    {
        // The payout form is closed before the payout is registered.
        _payout = (default, null);
        _receipt = Reports.RegisterPayout(payout.Amount, payout.Method, payout.Option.SystemName, payout.Option.DisplayName);
        _unsent = Outbox.CountUnsent();
        PrintInBackgroundAsync(_receipt, true);
    }

    private void ChooseCustomer(CustomerInfo customer)
    {
        Sale.SetCustomer(customer);
        // This runs without being awaited, so the dialog closes without waiting for Sapera. The
        // answer is applied to the sale when it arrives.
        CheckInvoicingAsync(customer);
        _unsent = Outbox.CountUnsent();
        CloseCustomerDialog();
    }

    /// <summary>Learns whether the customer's account is invoiced by EAN only - recorded on the sale, and
    /// announced at the counter right away.</summary>
    private async Task CheckInvoicingAsync(CustomerInfo customer)
    {
        // A customer without an id, or an invoicing answer that is unknown, leaves the sale as it
        // is.
        if (customer.Id is not { } id || await Invoicing.IsEanOnlyAsync(id) is not { } eanOnly)
        {
            return;
        }

        Sale.SetCustomerMustBeInvoiced(id, eanOnly);

        if (eanOnly)
        {
            // The answer arrives after the dialog has closed, so the toast is marshalled to the
            // component's dispatcher.
            await InvokeAsync(() =>
            {
                Toast(T.Format("{0} faktureres med EAN — brug Overfør til faktura", customer.Name));
            });
        }
    }

    /// <summary>Opens the customer dialog to choose a customer for the document being converted - when the
    /// choice is confirmed, the conversion continues to the payment step.</summary>
    private void ChooseCustomerForConversion(string kind)
    {
        _convertKind = null;
        _convertAfterCustomer = kind;
        _customerDialog = (true, null);
    }

    /// <summary>Closes the customer dialog - when a conversion is waiting for the customer, it continues
    /// to the payment step with the conversion underway.</summary>
    private void CloseCustomerDialog()
    {
        _customerDialog = (false, null);
        // Closing the dialog always continues a pending conversion, and then clears the pending
        // one, so it is continued only once.
        _convertKind = _convertAfterCustomer;
        _convertAfterCustomer = null;
    }

    private async Task RemovePaymentAsync(SalePayment payment)
    {
        // A payment already drawn in Sapera can only be given back online; it stays on the sale
        // while offline.
        if (!await Releaser.RemoveAsync(Sale, payment))
        {
            Toast(T.Format("{0} er trukket i Sapera og kan kun gives tilbage med forbindelse.", payment.DisplayName));
        }
    }

    private void ClosePayment()
    {
        _paying = false;
        _voucherCode = null;
        _loyaltyOption = null;
        _paymentOption = null;
    }

    private void SaleCompleted(SaleSession.CompletedSale sale)
    {
        Display.ShowCompleted(Settings.StoreName);

        ClosePayment();
        _unsent = Outbox.CountUnsent();
        _receipt = sale.Receipt;
        _completedNumber = sale.Number;

        // The next sale starts only once the receipt has been dismissed.
        _startSaleAfterReceipt = true;

        // Printing is not awaited, so the completion screen shows without waiting for the printer.
        PrintInBackgroundAsync(sale.Receipt, sale.OpensDrawer, sale.PrintReceipt);

        // the kitchen ticket goes to the kitchen printer when there is one
        if (sale.KitchenTicket is { } ticket && Kitchen.Current is not null)
        {
            PrintKitchenTicketAsync(ticket);
        }
    }

    // a kitchen printer that fails right after the receipt must say so instead of failing unseen
    private async Task PrintKitchenTicketAsync(IReadOnlyList<string> ticket)
    {
        if (await Kitchen.PrintAsync(ticket) is { } error)
        {
            await InvokeAsync(() =>
            {
                Toast(error);
                StateHasChanged();
            });
        }
    }

    // fire-and-forget from within the completion handler - a printer that fails afterwards shows its error
    // instead of disappearing
    private async Task PrintInBackgroundAsync(IReadOnlyList<string> receipt, bool openDrawer, bool? printReceipt = null)
    {
        if (Printer.Current is null)
        {
            return;
        }

        // The drawer opens before printing. If it fails, the receipt is not printed and only the
        // drawer error is shown.
        var error = openDrawer ? await Printer.OpenDrawerAsync() : null;

        // A per-sale choice overrides the printer's setting to print after each sale.
        if (error is null && (printReceipt ?? Printer.PrintAfterSale))
        {
            error = await Printer.PrintAsync(receipt);
        }

        if (error is not null)
        {
            await InvokeAsync(() => Toast(error));
        }
    }

    /// <summary>The tab being edited - the one every screen is laid out for.</summary>
    private WorkTab ActiveTab => _activeTab ??= _workTabs[0];

    /// <summary>The tab being drawn - the active one unless another is being filled.</summary>
    private WorkTab Shown => _drawing ?? ActiveTab;

    /// <summary>
    /// The arming lapses by itself once the eight seconds have passed.
    /// </summary>
    private bool NewTabPending => _newTabUntil is { } until && Time.GetLocalNow() < until;

    /// <summary>Arms the next arrival to open in a new tab - for eight seconds.</summary>
    [Microsoft.JSInterop.JSInvokable]
    public void OpenNextInNewTab() => _newTabUntil = Time.GetLocalNow().AddSeconds(8);

    /// <summary>Opens what the active tab shows again in a new tab beside it, with the one shown untouched -
    /// at most eight tabs.</summary>
    [Microsoft.JSInterop.JSInvokable]
    public void OpenShownInNewTab()
    {
        _newTabUntil = null;

        // The shown place is opened again only when the trail's current place is on the page being
        // shown and fewer than eight tabs are open.
        if (Trail.Current is not { } place || place.Page != _page || _workTabs.Count >= MaxWorkTabs)
        {
            return;
        }

        InvokeAsync(() =>
        {
            var tab = new WorkTab(_nextWorkTabId++);
            _workTabs.Insert(_workTabs.IndexOf(ActiveTab) + 1, tab);
            ShowTab(tab);
            GoTo(place);
            StateHasChanged();
        });
    }

    /// <summary>The calendar's ctrl+click: the order or task opens in a new tab - armed first, so it is
    /// placed in a fresh tab.</summary>
    [Microsoft.JSInterop.JSInvokable]
    public Task OpenCalendarItemInNewTab(int? orderId, int taskId) => InvokeAsync(() =>
    {
        // The tab is armed before the order or task opens, so its place report opens the new tab.
        OpenNextInNewTab();

        if (orderId is { } id)
        {
            OpenNotifiedOrder(id);
        }
        else
        {
            ShowTask(taskId);
        }

        StateHasChanged();
    });

    /// <summary>Opens a new tab when one is armed and there is room, leaves the current page on the trail
    /// otherwise.</summary>
    private void LeaveOrNewTab()
    {
        if (NewTabPending && _workTabs.Count < MaxWorkTabs)
        {
            _newTabUntil = null;

            var tab = new WorkTab(_nextWorkTabId++);
            _workTabs.Insert(_workTabs.IndexOf(ActiveTab) + 1, tab);
            ShowTab(tab);
        }
        else
        {
            // Disarming in both branches means an arming is used at most once, even when no room
            // is left.
            _newTabUntil = null;
            Trail.Leave(_page);
        }
    }

    /// <summary>A place reported on the trail - while a new tab is armed, the new place opens in a new tab
    /// beside the active one, which goes back to the place it had before.</summary>
    private void OnPlaceReported(BackPlace before, BackPlace now)
    {
        // Nothing happens unless a new tab is armed, the new place is on the page being shown, the
        // place has changed, and there is room under the eight-tab limit.
        if (!NewTabPending || now is null || now.Page != _page || now == before || _workTabs.Count >= MaxWorkTabs)
        {
            return;
        }

        // Disarming before the deferred work runs means a second report arriving meanwhile cannot
        // open another tab.
        _newTabUntil = null;

        InvokeAsync(() =>
        {
            // The trail has already moved the active tab to the new place, so when both places are
            // on the same page, the active tab is sent back to the old place before the new place
            // opens in a tab of its own.
            if (before is not null && before.Page == now.Page)
            {
                GoTo(before);
            }
            else
            {
                // When the old place was on another page there is nothing to go back to, so the
                // page is given a fresh instance and its back state is cleared instead.
                _createKey++;            // a fresh instance - an edit thread must not continue over
                _backCustomer = null;
                _backTab = null;
            }

            var back = ActiveTab;
            var tab = new WorkTab(_nextWorkTabId++);
            _workTabs.Insert(_workTabs.IndexOf(back) + 1, tab);
            ShowTab(tab);
            // The new tab is inserted right after the tab that was active, so "back" must be
            // captured before ShowTab switches the active tab.
            GoTo(now);

            if (before is not null && before.Page == now.Page)
            {
                Trail.Restore(back.Id, before);    // the tab left behind keeps its own place
            }

            StateHasChanged();
        });
    }

    /// <summary>Shows a tab and switches the trail to it.</summary>
    private void ShowTab(WorkTab tab)
    {
        _activeTab = tab;
        Trail.Use(tab.Id);
    }

    /// <summary>Closes a tab - when it was the active one, the tab taking its place (the new last one when it
    /// was last) takes over.</summary>
    private void CloseTab(WorkTab tab)
    {
        // The last tab is never closed.
        if (_workTabs.Count == 1)
        {
            return;
        }

        var index = _workTabs.IndexOf(tab);
        _workTabs.Remove(tab);
        Trail.Forget(tab.Id);

        if (tab == ActiveTab)
        {
            // The tab that took the closed one's index becomes active; when the last tab is
            // closed, the new last one does. For example, closing index 2 of 3 tabs activates
            // index 1.
            ShowTab(_workTabs[Math.Min(index, _workTabs.Count - 1)]);
        }
    }

    /// <summary>What a tab's label says - the label recorded on its trail, the register's name for the sale,
    /// the page's crumb label otherwise, or the front page's name.</summary>
    private string TabLabel(WorkTab tab)
    {
        if (Trail.CurrentOf(tab.Id)?.Label is { Length: > 0 } label)
        {
            return label;
        }

        // An empty trail label falls back to the page's own naming.
        return tab.Page == PosPage.Sale
            ? T["Kasse"]
            : PosMenu.Crumb(tab.Page, tab.Documents, _salesOrdersCaption)?.Name ?? T["Forside"];
    }

    /// <summary>The tab a touch of the toggle jumps to - the right neighbour, wrapping around.</summary>
    private WorkTab NextTab => _workTabs[(_workTabs.IndexOf(ActiveTab) + 1) % _workTabs.Count];
}
