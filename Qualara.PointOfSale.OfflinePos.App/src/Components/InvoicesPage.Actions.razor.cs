/*
 * Drives the invoice page's actions: opening an invoice on load, choosing machines for a line,
 * bulk dialogs, booking checks, account resets, EAN and e-mail sending, payment links, and credit
 * or copy drafts. Most actions share one pattern. They return early when no invoice is open in
 * _open, set _busy and clear _error, await an InvoiceList call, and then put a localized result in
 * _message. On failure they route any exception except OutOfMemoryException to _error, and a
 * finally block clears _busy. Dialogs are driven by nullable fields and confirmation flags that
 * these methods set and clear.
 */
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using static System.String;
namespace Qualara.PointOfSale.OfflinePos.App.Components;
public partial class InvoicesPage
{
    [Parameter]
    public int? InitialInvoiceId { get; set; }

    [Parameter]
    public EventCallback<string> OnPayOnSale { get; set; }

    [Parameter]
    public EventCallback<int> OnOpenOrder { get; set; }

    [Parameter]
    public bool CreateOnOpen { get; set; }

    /// <summary>
    /// OnInitialized runs once per component instance, so _pickNewCustomer takes CreateOnOpen's
    /// first value and later parameter changes do not reset it.
    /// </summary>
    protected override void OnInitialized() => _pickNewCustomer = CreateOnOpen;

    /// <summary>
    /// While _list is still null, a completed task is returned so callers can await a reload
    /// without checking for null.
    /// </summary>
    private Task LoadAsync() => _list?.ReloadAsync(_search) ?? Task.CompletedTask;

    private async Task Loaded(IReadOnlyList<InvoiceListItem> invoices)
    {
        // The invoice is opened only when nothing is open and the loaded page contains the id. For
        // example, with InitialInvoiceId 42 and a list lacking 42, nothing happens. Later reloads
        // are skipped once an invoice is open.
        if (InitialInvoiceId is { } id && _open == null
            && invoices.FirstOrDefault(it => it.Id == id) is { } item)
        {
            await Open(item);
        }
    }

    /// <summary>
    /// This is null when no action code matches _lineActionCodeId, and then PickMachine never asks
    /// for confirmation.
    /// </summary>
    private ActionCodeInfo? LineCode =>
        _actionCodes.FirstOrDefault(it => it.Id == _lineActionCodeId);

    private bool IsDraft => _open?.State == InvoiceState.Draft;

    private async Task SearchMachinesAsync()
    {
        // A blank query leaves the previous hits in place.
        if (IsNullOrWhiteSpace(_machineQuery))
        {
            return;
        }
        try
        {
            _machineHits = await OrderSetup.CostInstancesAsync(_machineQuery!);
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            // Hits are emptied on failure so results from an earlier query are not shown.
            _machineHits = [];
            _error = Errors.Report(x, nameof(SearchMachinesAsync));
        }
    }

    private void PickMachine(CostInstanceHit found)
    {
        // If the code books cost to the selected instance and that instance is not in stock, it is
        // held in _machineConfirm for confirmation instead. The hit list then stays open.
        if (LineCode?.AccountMode == ActionCodeAccountMode.CostSelectedInstance && !found.InStock)
        {
            _machineConfirm = found.Instance;
            return;
        }
        _lineMachine = found.Instance;
        _machineHits = [];
    }

    private async Task TickedAsync(IReadOnlyList<InvoiceListItem> ticked)
    {
        _ticked = ticked;
        // The flag is set before awaiting, so the administrator lookup runs at most once per
        // component, even if it fails. A failure is only logged, and _isAdministrator keeps its
        // previous value.
        if (_administratorAsked || ticked.Count == 0 || !Access.IsOnline)
        {
            return;
        }
        _administratorAsked = true;
        try
        {
            _isAdministrator = await BulkRebook.IsAdministratorAsync();
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            Errors.Log(x, nameof(TickedAsync));
        }
    }

    private async Task CloseBulkRebookingAsync()
    {
        // The dialog is closed first. Ticked rows are then cleared before the reload so the
        // refreshed list starts with no selection.
        _bulkRebooking = null;
        await _list!.ClearCheckedAsync();
        await LoadAsync();
    }

    private async Task CloseBulkBookingAsync()
    {
        _bulkBooking = null;
        await _list!.ClearCheckedAsync();
        await LoadAsync();
    }

    private List<AttributeEdit> MissingEdits(MissingAttributes missing)
    {
        // Edits are cached per MissingAttributes so input typed into a group survives re-renders.
        // A group seen for the first time gets one empty edit per field.
        if (!_missingEdits.TryGetValue(missing, out var edits))
        {
            _missingEdits[missing] = edits = [.. missing.Fields.Select(it => new AttributeEdit(it))];
        }
        return edits;
    }

    private async Task SaveMissingAttributesAsync()
    {
        if (_bookCheck is not { } check || _open is not { } invoice)
        {
            return;
        }
        _busy = true;
        _error = null;
        try
        {
            // Each missing-attribute group is paired with rows built from its edits. A group never
            // shown is sent with rows from fresh, empty edits.
            await InvoiceList.SaveMissingAttributesAsync([.. check.MissingAttributes
                .Select(it => (it, (IReadOnlyList<AttributeRow>) MissingEdits(it).Select(
                    edit => edit.ToRow()).ToList()))]);
            // The cache is cleared before the check is fetched again, so the new check's groups
            // get new edit lists.
            _missingEdits.Clear();
            _bookCheck = await InvoiceList.BookingCheckAsync(invoice.Id);
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            // An OfflineException gets a fixed localized text instead of being reported.
            _error = x is OfflineException ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(x, nameof(SaveMissingAttributesAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    private async Task ResetAccountsAsync()
    {
        if (_open is not { } invoice)
        {
            return;
        }
        _busy = true;
        _error = null;
        try
        {
            await InvoiceList.ResetAccountsAsync(invoice.Id);
            _detail = await InvoiceList.DetailAsync(invoice.Id);
            _message = T.Format("Kontiene på faktura {0} er nulstillet.", invoice.Identifier);
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            _error = x is OfflineException ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(x, nameof(ResetAccountsAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    private void AskEan(InvoiceDetail detail)
    {
        // A non-null _eanRequisition is what SendEanAsync requires. For an invoice already sent as
        // EAN, both the before value and the edit value start at the current EAN so the send can
        // compare them. Otherwise both are null.
        _eanRequisition = detail.Header.RequisitionNumber ?? Empty;
        if (!detail.EanSent)
        {
            _eanBefore = null;
            _eanEdit = null;
            return;
        }
        _eanBefore = _eanEdit = detail.Ean;
    }

    private async Task SendEanAsync()
    {
        if (_open is not { } invoice || _eanRequisition is not { } requisition)
        {
            return;
        }
        // The requisition is cleared first, so a second call returns early and the prompt is
        // closed even if the send fails.
        _eanRequisition = null;
        _busy = true;
        _error = null;
        try
        {
            var before = _eanBefore;
            var edited = _eanEdit;
            // The EAN values are cleared before the call so they cannot carry into the next prompt
            // if the send throws.
            _eanBefore = _eanEdit = null;
            // A returned string is an error message, and null means success. The detail is
            // reloaded in both cases.
            if (await InvoiceList.SendEanAsync(invoice.Id, requisition, before, edited) is { } error)
            {
                _error = error;
            }
            else
            {
                _message = T.Format("Faktura {0} er sendt som EAN-faktura.", invoice.Identifier);
            }
            _detail = await InvoiceList.DetailAsync(invoice.Id);
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            _error = x is OfflineException ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(x, nameof(SendEanAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    private Task ExportByPrintAsync()
    {
        // Both exports clear _exportBooked and then delegate to the ordinary print or e-mail path.
        _exportBooked = false;
        return PrintAsync();
    }

    private Task ExportByEmailAsync()
    {
        _exportBooked = false;
        return OpenEmailAsync();
    }

    private void ToggleTask(int taskId, bool complete)
    {
        if (complete)
        {
            _tasksToComplete.Add(taskId);
            return;
        }
        _tasksToComplete.Remove(taskId);
    }

    private async Task SendPaymentLinkAsync()
    {
        // The confirmation flag is cleared before the guard, so the dialog closes even when no
        // invoice is open.
        _confirmPaymentLink = false;
        if (_open is not { } invoice)
        {
            return;
        }
        _busy = true;
        _error = null;
        try
        {
            if (await InvoiceList.SendPaymentLinkAsync(invoice.Id) is { } error)
            {
                _error = error;
                return;
            }
            _message = T.Format("Betalingslinket for faktura {0} er sendt til kunden.",
                invoice.Identifier);
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            _error = x is OfflineException ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(x, nameof(SendPaymentLinkAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    private async Task SetBookDateAsync(InvoiceBookingCheck check, string? value)
    {
        // An unparseable value is ignored, which keeps the previous date and its state.
        if (!DateOnly.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, out var date))
        {
            return;
        }
        _bookDate = date;
        // The state is cleared before the lookup so a failed lookup leaves no state rather than
        // the previous date's state.
        _bookDateState = null;
        try
        {
            // The offset is taken for that date's local midnight, so a daylight-saving date gets
            // its summer offset, for example +02:00 instead of +01:00.
            var local = date.ToDateTime(TimeOnly.MinValue);
            _bookDateState = await InvoiceList.DateStateAsync(check.OrganizationalUnitId,
                new DateTimeOffset(local, TimeZoneInfo.Local.GetUtcOffset(local)));
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            _error = x is OfflineException ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(x, nameof(SetBookDateAsync));
        }
    }

    private async Task AskBookAsync()
    {
        if (_open is not { } invoice)
        {
            return;
        }
        _busy = true;
        _error = null;
        try
        {
            _bookCheck = await InvoiceList.BookingCheckAsync(invoice.Id);
            // Every booking-dialog input is reset, so each confirmation starts from the fresh
            // check.
            _missingEdits.Clear();
            _bookDate = null;
            _bookDateState = null;
            _tasksToComplete.Clear();
            _markServiced = false;
            if (_bookCheck.Operator is { } orderOperator)
            {
                // The order's operator is preselected when it is among the options, and otherwise
                // the first option is. For example, with options 3 and 7, operator 7 gives 7,
                // while operator 9 or null gives 3.
                _bookOperator = orderOperator.Options.Any(
                        it => it.UserId == orderOperator.OperatorUserId)
                    ? orderOperator.OperatorUserId!.Value
                    : orderOperator.Options[0].UserId;
            }
            _confirmBook = true;
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            _error = x is OfflineException ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(x, nameof(AskBookAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    private async Task DiscardAsync()
    {
        _confirmDiscard = false;
        if (_open is not { } invoice)
        {
            return;
        }
        _busy = true;
        _error = null;
        try
        {
            await InvoiceList.DiscardAsync(invoice.Id);
            _message = T.Format("Faktura {0} er kasseret.", invoice.Identifier);
            // The open invoice is cleared before the reload so the page returns to the list.
            _open = null;
            await LoadAsync();
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            _error = x is OfflineException ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(x, nameof(DiscardAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    private async Task AskCreditAsync(bool andNew)
    {
        if (_open is not { } invoice)
        {
            return;
        }
        _busy = true;
        _error = null;
        try
        {
            _creditOptions = await InvoiceList.CreditNoteOptionsAsync();
            _creditOriginalAppendix = _creditOptions.UseOriginalAppendix;
            // The credit date is the original invoice date or today's local date, depending on the
            // credit-note options.
            _creditDate = _creditOptions.UseOriginalDate ? invoice.InvoiceDate : Time.GetLocalNow().Date;
            // Exactly one of the two confirmation flags is set, which chooses between a plain
            // credit and a credit followed by a new draft.
            _confirmCredit = !andNew;
            _confirmCreditAndNew = andNew;
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            _error = x is OfflineException ? T["Sapera kan ikke nås lige nu."]
                : Errors.Report(x, nameof(AskCreditAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    private Task CreditAndNewAsync()
    {
        _confirmCreditAndNew = false;
        // The appendix and date chosen in the dialog, which AskCreditAsync set up, are passed to
        // the credit-and-copy call.
        return NewDraftAsync(invoice => InvoiceList.CreditAndCopyAsync(
                invoice.Id, _creditOriginalAppendix, _creditDate),
            Texts.K("Faktura {0} er krediteret, og en ny kladde er oprettet. Ret den, og bogfør den."));
    }

    private Task CopyAsync() => NewDraftAsync(
        invoice => InvoiceList.CopyAsync(invoice.Id),
        Texts.K("Faktura {0} er kopieret som en ny kladde."));

    private async Task OpenEmailAsync()
    {
        if (_open is not { } invoice)
        {
            return;
        }
        _busy = true;
        // E-mail errors go to _emailError for display inside the e-mail dialog. A failure to load
        // the e-mail goes to _error, because that dialog is not open yet.
        _emailError = null;
        try
        {
            _email = await InvoiceList.EmailAsync(invoice.Id);
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            _error = Errors.Report(x, nameof(OpenEmailAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>
    /// These setters assume the e-mail dialog is open, meaning _email is non-null. Each one
    /// replaces the record with a changed copy.
    /// </summary>
    private void SetTo(ChangeEventArgs e) => _email = _email! with { To = e.Value?.ToString() ?? Empty };

    private void SetSubject(ChangeEventArgs e) => _email = _email! with { Subject = e.Value?.ToString() ?? Empty };

    private void SetBody(ChangeEventArgs e) => _email = _email! with { Body = e.Value?.ToString() ?? Empty };

    private async Task SendEmailAsync()
    {
        if (_open is not { } invoice || _email is not { } email)
        {
            return;
        }
        _busy = true;
        _emailError = null;
        try
        {
            await InvoiceList.SendEmailAsync(invoice.Id, email);
            // The invoice is marked as e-mailed only after sending succeeds. If marking throws,
            // _email is kept, so the dialog stays open and shows the error.
            await MarkDeliveredAsync(invoice.Id, InvoiceDeliveredByKind.Emailed);
            _email = null;
            _message = T.Format("Faktura {0} er sendt til {1}", invoice.Identifier, email.To);
        }
        catch (Exception x) when (x is not OutOfMemoryException)
        {
            _emailError = Errors.Report(x, nameof(SendEmailAsync));
        }
        finally
        {
            _busy = false;
        }
    }
}
