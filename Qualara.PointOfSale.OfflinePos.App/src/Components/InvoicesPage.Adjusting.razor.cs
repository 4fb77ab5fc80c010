using System;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Mobile;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components
{
    /// <summary>
    /// Adjusting sales invoices online. For the open invoice: move a finished one back to a
    /// draft, collect the payment, change the customer, or create a credit note from it; a
    /// new draft can also be created for a chosen customer. Needs the Sapera server.
    /// </summary>
    public partial class InvoicesPage : ComponentBase
    {
        private bool _confirmCollect;
        private bool _collectAfterBooking;
        private bool _confirmCredit;

        private async Task VoidAsync()
        {
            // The open invoice is captured first because Open and LoadAsync replace _open during
            // the awaits below.
            var invoice = _open;
            if (invoice is null) { return; }
            _busy = true; _error = null;
            try
            {
                await InvoiceList.MoveToDraftAsync(invoice.Id);
                await LoadAsync();
                // Put the same invoice — now a draft again — back in the detail view.
                if (_list?.Listed?.FirstOrDefault(s => s.Id == invoice.Id) is { } draft) { await Open(draft); }
                _message = T.Format("Faktura {0} er en kladde igen.", invoice.Identifier);
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                // An offline failure gets a fixed message and is not reported; every other
                // exception is reported, and OutOfMemoryException is never caught.
                _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e, "MoveToDraftAsync");
            }
            finally { _busy = false; }
        }

        /// <summary>
        /// Collects the payment on the open invoice: moves it from accounts receivable to
        /// paid bookkeeping.
        /// </summary>
        private async Task CollectAsync()
        {
            // Both confirmation flags are cleared before the null check, so the prompt closes even
            // when no invoice is open.
            _confirmCollect = false;
            _collectAfterBooking = false;
            var invoice = _open;
            if (invoice is null) { return; }
            _busy = true; _error = null;
            try
            {
                // A non-null result is a message from Sapera, not an exception; it is shown as the
                // error and the refresh below still runs.
                if (await InvoiceList.CollectPaymentAsync(invoice.Id) is var error && error is not null)
                {
                    _error = error;                              // Sapera's own message
                }
                else
                {
                    _message = T.Format("Betalingen for faktura {0} er hentet.", invoice.Identifier);
                }
                // The detail is re-read even when Sapera returned an error, so the view always
                // shows the server's current state rather than assuming the collection failed or
                // succeeded.
                _detail = await InvoiceList.DetailAsync(invoice.Id);         // "paid" now reflects the change
                await LoadAsync();                                    // …and so does the grid's unpaid total
                if (_list?.Listed?.FirstOrDefault(s => s.Id == invoice.Id) is { } want) { _open = want; }
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e, "CollectPaymentAsync");
            }
            finally { _busy = false; }
        }

        /// <summary>Pick a customer for a new draft invoice.</summary>
        private bool _pickNewCustomer;

        /// <summary>Changes the customer of the open invoice to the chosen new customer
        /// and refreshes the detail view.</summary>
        private async Task ChangeCustomerAsync()
        {
            var invoice = _open;
            if (invoice is null || _newInvoiceCustomer is not { } customer) { return; }
            _busy = true; _editError = null;
            try
            {
                // An address id is only sent when the new customer has more than one address; with
                // one or none, null is sent.
                var error = await InvoiceList.ChangeCustomerAsync(invoice.Id, customer.Id, _newCustomerAddresses.Count > 1 ? _newCustomerAddressId : null);
                _newInvoiceCustomer = null;
                _editHeader = null;
                await LoadAsync();
                // If the invoice is no longer listed after the reload, the previous _open stays so
                // the detail view does not go blank.
                _open = _list?.Listed?.FirstOrDefault(s => s.Id == invoice.Id) ?? _open;
                _detail = await InvoiceList.DetailAsync(invoice.Id);
                // A non-null result from ChangeCustomerAsync does not stop the change; its text is
                // appended to the success message instead of being shown as an error.
                _message = T.Format("Faktura {0} er nu til {1}.", invoice.Identifier, customer.Name) + (error is null ? string.Empty : " " + error);
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                // The chosen customer is cleared on failure too, so the picker does not reopen
                // with a stale choice.
                _newInvoiceCustomer = null;
                _editError = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
            }
            finally { _busy = false; }
        }

        private async Task CreateForAsync(CustomerListItem customer)
        {
            _pickNewCustomer = false;
            _busy = true; _error = null;
            try
            {
                // The draft is opened only if it appears in the reloaded list; otherwise the
                // message is still shown and the current view is kept.
                int draftId = await InvoiceList.CreateDraftAsync(customer.Id);
                await LoadAsync();
                if (_list?.Listed?.FirstOrDefault(s => s.Id == draftId) is { } draft)
                {
                    await Open(draft);                              // straight on to the detail view
                }
                _message = T.Format("Fakturakladde til {0} er oprettet.", customer.Name);
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
            }
            finally { _busy = false; }
        }

        /// <summary>
        /// Creates a credit note from the open invoice; Sapera creates it as a draft, which
        /// is then selected in the grid.
        /// </summary>
        private async Task CreateCreditNoteAsync()
        {
            // The confirmation closes before the null check, as in CollectAsync.
            _confirmCredit = false;
            var invoice = _open;
            if (invoice is null) { return; }
            _busy = true; _error = null;
            try
            {
                int creditNoteId = await InvoiceList.CreateCreditNoteAsync(invoice.Id, _creditOriginalAppendix, _creditDate);
                await LoadAsync();
                // The new credit note replaces the original invoice as the open one, opened with its own
                // detail; if it is not listed yet, the original stays open.
                if (_list?.Listed?.FirstOrDefault(s => s.Id == creditNoteId) is { } creditNote) { await Open(creditNote); }
                _message = T.Format("Kreditnota for faktura {0} er oprettet som kladde. Se den igennem, og bogfør den.", invoice.Identifier);
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e, "CreditAsync");
            }
            finally { _busy = false; }
        }
    }
}
