/*
 * Edits the lines and the header of the invoice open on the cash register's invoice page. It fills
 * edit fields from the chosen line or header, parses the keyed text and sends each change through
 * InvoiceList, then reads the invoice detail back and reloads the list. Line changes go through
 * ChangeLinesAsync, which needs an open invoice and a line being edited, or through
 * ChangeInvoiceLinesAsync, which needs only the open invoice. Both set _busy, clear _error and
 * turn a failure into a message, with OfflineException getting its own text. The side lists (EAN
 * requisitions, payment links, subscriptions, sent mails and sms) are stored only if the same
 * invoice is still open when their read returns.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class InvoicesPage
{
    /// <summary>
    /// Fills the editor's text fields from the line, formatted with the Danish culture field, and
    /// resets the machine search. Action codes are fetched only while the cached list is empty, and
    /// a failure is only logged, so the editor still opens.
    /// </summary>
    private async Task EditLine(InvoiceLine line)
    {
        _editLine = line;
        _lineQuantity = line.Quantity.ToString("0.##", Danish);
        _linePrice = line.Price.ToString("0.00", Danish);
        _lineDiscount = line.Discount.ToString("0.00", Danish);
        _linePublicNote = line.PublicNote;
        _lineInternalNote = line.InternalNote;
        _lineActionCodeId = line.ActionCodeId;
        // A line with a cost instance preselects it as the machine, with the instance number as
        // its text when CostInstanceText is null; otherwise no machine is preselected.
        _lineMachine = line.CostInstanceId is int instance ? new OrderInstanceOption(instance, 0, null, line.CostInstanceText ?? $"{instance}") : null;
        _machineConfirm = null;
        _machineHits = [];
        _machineQuery = "";
        // An empty cost price text is read back as "no cost price" by SaveLineAsync.
        _partSaleCost = line.CostPrice?.ToString("0.##", Danish) ?? "";
        try
        {
            if (_actionCodes.Count == 0)
                _actionCodes = await OrderSetup.ActionCodesAsync();
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            Errors.Log(exception, "EditLine");
        }
        // Another line opened meanwhile keeps its own lists.
        if (!ReferenceEquals(_editLine, line)) return;
        // The line's current code is kept even when FitsLine rejects it, so the existing choice
        // stays selectable.
        _lineActionCodes = [.. _actionCodes.Where(it => FitsLine(it, line) || it.Id == line.ActionCodeId)];
        _lineLocationId = line.LocationId;
        _lineLocations = [];
        try
        {
            // Locations are read only for a line with a product while the detail is loaded;
            // otherwise the list stays empty.
            if (line.ProductId is int product && _detail is { } detail)
            {
                var locations = await OrderSetup.LineLocationsAsync(product, line.VariantId, detail.Header.OrganizationalUnitId);
                // The same guard as above: another line may have been opened during the await.
                if (ReferenceEquals(_editLine, line)) _lineLocations = locations;
            }
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            Errors.Log(exception, "EditLine");
        }
    }

    // Book-from-stock codes need a stock instance, part sales a positive
    // quantity and price; the rest need a product.
    private static bool FitsLine(ActionCodeInfo code, InvoiceLine line) => code.AccountMode switch
    {
        Qualara.Financial.Web.ServiceClients.ActionCodeAccountMode.CostRelatedInstance or Qualara.Financial.Web.ServiceClients.ActionCodeAccountMode.CostSelectedInstance => line.InstanceId is not null,
        Qualara.Financial.Web.ServiceClients.ActionCodeAccountMode.PartSaleSelectedInstance => line.Quantity > 0 && line.Price >= 0,
        _ => line.ProductId is not null,
    };

    // Numbers keyed in the cash register: Danish with a comma, or with a point.
    private static decimal? Number(string text) =>
        decimal.TryParse(text.Contains(',') ? text.Trim().Replace(".", "").Replace(',', '.') : text.Trim(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var value) ? value : null;

    /// <summary>
    /// Each field that is null falls back to the line's current value as text; text that does not
    /// parse throws, and ChangeLinesAsync reports it, leaving the editor open.
    /// </summary>
    private Task SaveLineAsync() => ChangeLinesAsync(async (invoice, line) =>
    {
        // Number example: "1.234,50" has a comma, so points are dropped and the comma becomes a
        // point, giving 1234.50; "12.5" has no comma and parses as 12.5.
        var decimalValue = Number(_lineQuantity ?? line.Quantity.ToString()) is { } q ? q :
            throw new InvalidOperationException(T["Antallet skal være et tal."]);
        var price = Number(_linePrice ?? line.Price.ToString()) is { } v ? v :
            throw new InvalidOperationException(T["Prisen skal være et tal."]);
        var discount = Number(_lineDiscount ?? line.Discount.ToString()) is { } d ? d :
            throw new InvalidOperationException(T["Rabatten skal være et tal."]);
        // A blank cost price means null; a negative or non-numeric one throws.
        decimal? costPrice = _partSaleCost is null || _partSaleCost.Trim() == "" ? null :
            Number(_partSaleCost) is { } c && c >= 0 ? c :
            throw new InvalidOperationException(T["Kostprisen skal være et tal."]);
        // The location is the loaded one whose Id matches _lineLocationId, or null when none
        // matches, for example when the list is empty.
        await InvoiceList.SaveLineAsync(invoice.Id, line, decimalValue, price, discount, _linePublicNote ?? "", _lineInternalNote ?? "",
            _lineLocations.FirstOrDefault(it => it.Id == _lineLocationId));
        // The action code, its machine and part-sale cost price go through their own update, sent
        // only when one of them changed.
        if (_lineActionCodeId != line.ActionCodeId || _lineMachine?.Id != line.CostInstanceId || costPrice != line.CostPrice)
            await InvoiceList.SetLineActionCodeAsync(invoice.Id, line, LineCode, _detail!.Header.OrganizationalUnitId, _detail.Header.IsExemptVat,
                _lineMachine?.Id, costPrice);
    });

    /// <summary>
    /// Goes through ChangeLinesAsync, so it acts on the line being edited and closes the editor on
    /// success.
    /// </summary>
    private Task DeleteLineAsync() => ChangeLinesAsync((invoice, line) => InvoiceList.DeleteLineAsync(invoice.Id, line.Id));

    private async Task OpenDiscountsAsync()
    {
        if (_open is not { } invoice) return;
        // Runs inside ChangeInvoiceLinesAsync, so loading the choices also rereads the detail and
        // the list.
        await ChangeInvoiceLinesAsync(invoice, async () =>
            _discountChoices = await InvoiceList.DiscountChoicesAsync(invoice.Id));
    }

    private async Task ToggleDiscountAsync(int discountId)
    {
        if (_open is not { } invoice) return;
        await ChangeInvoiceLinesAsync(invoice, async () =>
        {
            // The choices are read again after the toggle so the shown selection matches what was
            // stored.
            await InvoiceList.ToggleDiscountAsync(invoice.Id, discountId);
            _discountChoices = await InvoiceList.DiscountChoicesAsync(invoice.Id);
        });
    }

    /// <summary>
    /// Closes the line editor and clears the total, text and chosen lines left from an earlier
    /// round.
    /// </summary>
    private void StartFixedPrice()
    {
        _fixedPicking = true;
        _fixedTotal = null;
        _fixedAsOneLine = false;
        _fixedText = null;
        _editLine = null;
        _fixedChosen.Clear();
    }

    private void ToggleFixed(int lineId)
    {
        // Remove returns false when the id was not chosen, so each call flips the line in or out.
        if (!_fixedChosen.Remove(lineId))
            _fixedChosen.Add(lineId);
    }

    private async Task ApplyFixedPriceAsync()
    {
        if (_open is not { } invoice || _detail is not { } detail) return;
        await ChangeInvoiceLinesAsync(invoice, () =>
        {
            // The total is parsed inside the change, so a bad number throws within the try and
            // becomes _error.
            var total = Number(_fixedTotal ?? "") is { } value ? value :
                throw new InvalidOperationException(T["Den faste pris skal være et tal."]);
            // The chosen lines are taken from the loaded detail in its order; ids no longer
            // present are dropped.
            return InvoiceList.SetFixedPriceAsync(invoice.Id, [.. detail.Lines.Where(it => _fixedChosen.Contains(it.Id))], total, _fixedAsOneLine, _fixedText);
        });
        // On failure, picking stays open so the choices can be corrected.
        if (_error is null)
            _fixedPicking = false;
    }

    private async Task RemoveFixedPriceAsync(int group)
    {
        if (_open is not { } invoice || _detail is not { } detail) return;
        // All lines are passed together with the group number.
        await ChangeInvoiceLinesAsync(invoice, () => InvoiceList.RemoveFixedPriceAsync(invoice.Id, detail.Lines, group));
        if (_error is null)
            _editLine = null;
    }

    // The invoice is read again afterwards, so the change reaches the amounts at once.
    private async Task ChangeInvoiceLinesAsync(InvoiceListItem invoice, Func<Task> change)
    {
        // Unlike ChangeLinesAsync, this leaves _editLine as it is and calls LoadAsync rather than
        // ReloadOpenAsync, so _open is not swapped for a fresh list item.
        _busy = true;
        _error = null;
        try
        {
            await change();
            _detail = await InvoiceList.DetailAsync(invoice.Id);
            await LoadAsync();
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception, "ChangeInvoiceLinesAsync");
        }
        finally { _busy = false; }
    }

    private async Task MoveLineAsync(int step)
    {
        _busy = true;
        _error = null;
        try
        {
            // Without an open invoice, an edited line and a loaded detail, nothing is sent and no
            // error is set; the editor stays on the moved line.
            if (_open is { } invoice && _editLine is { } line && _detail is { } detail)
            {
                // The line swaps with its neighbour at step; at the first or last line nothing is sent.
                await InvoiceList.MoveLineAsync(invoice.Id, detail.Lines, line, step);
                _detail = await InvoiceList.DetailAsync(invoice.Id);
                await LoadAsync();
            }
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception, "MoveLineAsync");
        }
        finally { _busy = false; }
    }

    private async Task AddLineAsync(ProductHit hit)
    {
        // The product picker closes even when no invoice is open.
        _pickLineProduct = false;
        if (_open is not { } invoice) return;
        _busy = true;
        _error = null;
        try
        {
            await InvoiceList.AddLineAsync(invoice.Id, hit.ProductId, hit.VariantId,
                hit.Name + (hit.VariantName is null ? "" : " · " + hit.VariantName));
            _detail = await InvoiceList.DetailAsync(invoice.Id);
            // ReloadOpenAsync swaps in the fresh list item, so the card's amounts include the new
            // line.
            await ReloadOpenAsync(invoice.Id);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception, "AddLineAsync");
        }
        finally { _busy = false; }
    }

    /// <summary>Reloads the list and, as after a rebook, swaps the open invoice for its fresh copy, so the card's amounts are current; one no longer listed stays open.</summary>
    private async Task ReloadOpenAsync(int id)
    {
        await LoadAsync();
        _open = _list?.Listed?.FirstOrDefault(x => x.Id == id) ?? _open;
    }

    private async Task ChangeLinesAsync(Func<InvoiceListItem, InvoiceLine, Task> change)
    {
        // Does nothing unless an invoice is open and a line is being edited.
        if (_open is not { } invoice || _editLine is not { } line) return;
        _busy = true;
        _error = null;
        try
        {
            await change(invoice, line);
            // The editor closes only after the change succeeds; on failure it stays open with the
            // keyed values.
            _editLine = null;
            _detail = await InvoiceList.DetailAsync(invoice.Id);
            await ReloadOpenAsync(invoice.Id);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception, "ChangeLinesAsync");
        }
        finally { _busy = false; }
    }

    /// <summary>
    /// With no open invoice, access is judged as for a draft.
    /// </summary>
    private InvoiceHeaderAccess HeaderAccess => Invoices.HeaderAccess(_open?.State ?? Qualara.Financial.Web.ServiceClients.InvoiceState.Draft, Access.Permissions.ChangeBookedInvoice);

    private async Task EditHeaderAsync(InvoiceHeader header)
    {
        // The header is set before any await so the dialog opens at once; the old contact persons
        // are cleared so another customer's persons never show.
        _editHeader = header;
        _contactPersons = [];
        try
        {
            _paymentTerms = await InvoiceList.PaymentTermsAsync();
            _currencies = await InvoiceList.CurrenciesAsync();
            if (_open?.CustomerId is int customer)
                _contactPersons = await InvoiceList.ContactPersonsAsync(customer);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            // A failure is only logged; lists read before the failure keep their new values.
            Errors.Log(exception, "EditHeaderAsync");
        }
    }

    // The customer's persons, with the header's current person first when it
    // is not among them.
    private IEnumerable<InvoiceContact> ContactOptions(InvoiceContact? current)
    {
        // Example: current person 7 with persons [3, 5] gives [7, 3, 5]; with persons [7, 3] it
        // gives [7, 3].
        if (current is { ActorId: int personId } && _contactPersons.All(it => it.ActorId != personId))
            return [current, .. _contactPersons];
        return _contactPersons;
    }

    /// <summary>
    /// A value that is not a number, or an id not among the options, gives null.
    /// </summary>
    private InvoiceContact? PickContact(object? value, InvoiceContact? current) =>
        int.TryParse(value?.ToString(), out var id) ? ContactOptions(current).FirstOrDefault(it => it.ActorId == id) : null;

    private void OtherPayerPicked(CustomerListItem customer)
    {
        _pickOtherPayer = false;
        // Customers that exist only on the device are refused with a message; choosing the
        // invoice's own customer as other payer is ignored.
        if (customer.IsOnDevice)
        {
            _editError = T["Kunden er ikke i Sapera endnu - den kan vælges, når kassen har sendt den."];
            return;
        }
        if (_editHeader is { } header && customer.Id != _open?.CustomerId)
            _editHeader = header with { OtherPayer = new InvoiceContact(customer.Id, customer.Name) };
    }

    private void InvoiceCustomerPicked(CustomerListItem customer)
    {
        _pickInvoiceCustomer = false;
        if (customer.IsOnDevice)
        {
            _editError = T["Kunden er ikke i Sapera endnu - den kan vælges, når kassen har sendt den."];
            return;
        }
        if (customer.Id != _open?.CustomerId)
            _ = AskCustomerChangeAsync(customer);
    }

    // The new customer's addresses are loaded for the dialog that confirms the change.
    private async Task AskCustomerChangeAsync(CustomerListItem customer)
    {
        _busy = true;
        _editError = null;
        try
        {
            _newCustomerAddresses = await InvoiceList.CustomerAddressesAsync(customer.Id);
            // The first address is preselected, or 0 when the customer has none.
            _newCustomerAddressId = _newCustomerAddresses.FirstOrDefault()?.Id ?? 0;
            // Set last, so the confirm dialog only gets a customer once its addresses have loaded.
            _newInvoiceCustomer = customer;
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _editError = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception, "AskCustomerChangeAsync");
        }
        finally
        {
            _busy = false;
            StateHasChanged();
        }
    }

    private async Task SaveHeaderAsync()
    {
        if (_open is not { } invoice || _detail is not { } detail || _editHeader is not { } header) return;
        _busy = true;
        _editError = null;
        _message = null;
        try
        {
            // Both the loaded header and the edited one are passed, along with whether the invoice
            // is past draft.
            await InvoiceList.SaveHeaderAsync(invoice.Id, detail.Header, header, invoice.State != Qualara.Financial.Web.ServiceClients.InvoiceState.Draft);
            _editHeader = null;
            _detail = await InvoiceList.DetailAsync(invoice.Id);
            _message = T.Format("Faktura {0} er gemt.", invoice.Identifier);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            // Here an offline failure gets no separate text, unlike the line methods.
            _editError = Errors.Report(exception, "SaveHeaderAsync");
        }
        finally { _busy = false; }
    }

    /// <summary>
    /// Parsed with the invariant culture; a value that does not parse gives null, and the
    /// DateTimeOffset takes the local time zone's offset for the parsed day.
    /// </summary>
    private static DateTimeOffset? Day(object? value) =>
        DateTime.TryParse(value?.ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var day) ? new DateTimeOffset(day) : null;

    /// <summary>
    /// Blank or null gives null; anything else is trimmed.
    /// </summary>
    private static string? Text(object? value) => string.IsNullOrWhiteSpace(value?.ToString()) ? null : value!.ToString()!.Trim();

    private async Task LoadEanRequisitionsAsync(int invoiceId)
    {
        try
        {
            // The result is dropped if another invoice was opened or the card closed during the
            // read; errors go to the page's _error.
            var rows = await Lists.InvoiceEanRequisitionsAsync(invoiceId);
            if (_open?.Id == invoiceId)
                _eanRequisitions = rows;
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception, "LoadEanRequisitionsAsync");
        }
    }

    private async Task LoadPaymentLinksAsync(int invoiceId)
    {
        try
        {
            var rows = await Lists.InvoicePaymentLinksAsync(invoiceId);
            if (_open?.Id == invoiceId)
                _paymentLinks = rows;
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception, "LoadPaymentLinksAsync");
        }
    }

    // The invoice's subscriptions and rentals.
    private async Task LoadSubscriptionsAsync(int invoiceId)
    {
        try
        {
            var rows = await InvoiceList.SubscriptionsAndRentalsAsync(invoiceId);
            if (_open?.Id == invoiceId)
                _subscriptions = rows;
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception, "LoadSubscriptionsAsync");
        }
    }

    // The mails and sms sent for the invoice.
    private async Task LoadSentAsync(int invoiceId)
    {
        try
        {
            // Mails and sms are read one after the other, and both must succeed before either is
            // stored.
            var mails = await Lists.InvoiceMailsAsync(invoiceId);
            var sms = await Lists.InvoiceSmsAsync(invoiceId);
            if (_open?.Id == invoiceId)
                _sent = (mails, sms);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception, "LoadSentAsync");
        }
    }

    // The customer's entries or stock, loaded on the first click; a second
    // click on the same tab closes it.
    private async Task ShowCustomerAsync(int customerId, CustomerTab tab)
    {
        // A second click on the open tab closes it without reading anything.
        if (_customerTab == tab)
        {
            _customerTab = CustomerTab.None;
            return;
        }
        _customerTab = tab;
        try
        {
            // ??= reads each list only while its field is null, so later clicks reuse the loaded
            // rows.
            if (tab == CustomerTab.Entries)
                _customerEntries ??= await CustomerAccounts.EntriesAsync(customerId);
            else
                _customerStock ??= await CustomerStock.ForCustomerAsync(customerId);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = exception is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(exception, "ShowCustomerAsync");
        }
    }

    private async Task OpenFullAsync(InvoiceListItem invoice)
    {
        // The invoice is opened only if it is not the one already open.
        if (_open?.Id != invoice.Id)
            await Open(invoice);
        _full = true;
        // Payment terms are read only when online and not yet loaded; a failure is only logged.
        try { if (Access.IsOnline && _paymentTerms.Count == 0) _paymentTerms = await InvoiceList.PaymentTermsAsync(); }
        catch (Exception exception) when (exception is not OutOfMemoryException) { Errors.Log(exception, "OpenFullAsync"); }
    }

    [Parameter] public EventCallback OnClosed { get; set; }

    private Task CloseCardAsync()
    {
        // Clears the open invoice and the trail before telling the parent the card closed.
        _open = null;
        Trail.Here(null);
        return OnClosed.InvokeAsync();
    }

}
