/*
 * Handlers for the invoice page's selected invoice: creating a draft from it, changing the payment
 * term on the header being edited, rebooking, retrying a booking, and closing the settle dialog.
 * The three actions on the open invoice set _busy and clear _error, await the service call,
 * refresh and re-select, and put failures in _error. OfflineException gets a fixed message and
 * OutOfMemoryException is not caught. _busy is reset in finally, so the page unlocks after a
 * failure too.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class InvoicesPage
{
    private enum CustomerTab { None, Entries, Stock }

    /// <summary>
    /// create gets the open invoice and returns the new draft's id; done is a format text given the
    /// invoice identifier. Nothing happens without an open invoice.
    /// </summary>
    private async Task NewDraftAsync(Func<InvoiceListItem, Task<int>> create, string done)
    {
        if (_open is not { } invoice)
        {
            return;
        }
        _busy = true;
        _error = null;
        try
        {
            var draftId = await create(invoice);
            await LoadAsync();
            // The draft is opened only if the reloaded list holds it with Draft state; otherwise
            // the selection is unchanged.
            if (_list?.Listed?.FirstOrDefault(x => x.Id == draftId && x.State == Qualara.Financial.Web.ServiceClients.InvoiceState.Draft) is { } shown)
            {
                await Open(shown);
            }
            _message = T.Format(done, invoice.Identifier);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = ex is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex, nameof(NewDraftAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    private async Task SetPaymentTermAsync(InvoiceHeader header, string identifier)
    {
        // An identifier not in _paymentTerms leaves _editHeader untouched.
        if (_paymentTerms?.FirstOrDefault(it => it.Identifier == identifier) is not { } term)
        {
            return;
        }
        var changed = header with { PaymentTerm = term.Identifier };
        try
        {
            // Without an invoice date only the term changes and the old due date stays.
            if (header.InvoiceDate is { } invoiceDate)
            {
                changed = changed with
                {
                    DueDate = await InvoiceList.DueDateAsync(header.OrganizationalUnitId, term, invoiceDate),
                    DueDateFromTerm = true
                };
            }
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _editError = Errors.Report(ex, nameof(SetPaymentTermAsync));
        }
        // Assigned even when the due date lookup failed, so the term is still applied alongside
        // the _editError.
        _editHeader = changed;
    }

    private async Task RebookAsync()
    {
        if (_open is not { } invoice)
        {
            return;
        }
        _busy = true;
        _error = null;
        _confirmRebook = false;
        try
        {
            // A returned text is an error and replaces the success message, but the list is
            // reloaded either way.
            if (await InvoiceList.RebookAsync(invoice.Id) is { } error)
            {
                _error = error;
            }
            else
            {
                _message = T.Format("Faktura {0} genbogføres i Sapera.", invoice.Identifier);
            }
            await LoadAsync();
            // If the invoice is missing from the refreshed list, the previous _open object is
            // kept.
            _open = _list?.Listed?.FirstOrDefault(x => x.Id == invoice.Id) ?? _open;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = ex is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex, nameof(RebookAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    private async Task RetryBookingAsync()
    {
        if (_open is not { } invoice)
        {
            return;
        }
        _busy = true;
        _error = null;
        try
        {
            if (await InvoiceList.RetryBookingAsync(invoice.Id) is { } error)
            {
                _error = error;
            }
            else
            {
                _message = T.Format("Faktura {0} bogføres igen i Sapera.", invoice.Identifier);
            }
            await ReloadOpenAsync(invoice.Id);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = ex is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex, nameof(RetryBookingAsync));
        }
        finally
        {
            _busy = false;
        }
    }

    /// <summary>Closes the invoice dialog; if its document was settled, the list shows the result.</summary>
    private async Task CloseInvoicesAsync(bool changed)
    {
        // _settleFor is cleared before awaiting, so the dialog is closed even while the reload
        // runs.
        var invoice = _settleFor;
        _settleFor = null;
        if (changed && invoice != null)
        {
            await ReloadOpenAsync(invoice.Id);
        }
    }
}
