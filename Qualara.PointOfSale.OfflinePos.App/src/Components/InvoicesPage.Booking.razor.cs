using Qualara.Financial.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using Qualara.PointOfSale.OfflinePos.App.Online;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class InvoicesPage : ComponentBase {
    // Books the open invoice at Sapera: the chosen invoice date and order operator go first. A booking
    // that went through then completes the standing tasks (those of the check and those ticked here),
    // marks the instances serviced when asked, and offers the export where the unit wants one.
    private async Task BookAsync() {
        _confirmBook = false;
        // Captured once so a reload that replaces _open mid-booking cannot switch which invoice
        // the rest of this method acts on.
        var invoice = _open;
        if (invoice is null) return;
        _busy = true;
        _error = null;
        try {
            if (_bookDate is DateOnly bookDate) {
                // The chosen day is sent as local midnight with the local offset for that day, so
                // daylight-saving dates keep the right offset.
                var at = bookDate.ToDateTime(TimeOnly.MinValue);
                await InvoiceList.SetInvoiceDateAsync(invoice.Id, new DateTimeOffset(at, TimeZoneInfo.Local.GetUtcOffset(at)));
            }
            // The order's operator is only rewritten when the pick differs from the one already on
            // the order.
            if (_bookCheck?.Operator is { } bookOperator && bookOperator.OperatorUserId != _bookOperator)
                await InvoiceList.SetOrderOperatorAsync(bookOperator.SalesOrderId, _bookOperator);
            var failure = await InvoiceList.BookAsync(invoice.Id);
            if (failure is null && _bookCheck is { } check) {
                // The check's own tasks and the ones ticked on the page are completed together in
                // a single call.
                await InvoiceList.CompleteOrderTasksAsync([.. check.TasksToComplete, .. _tasksToComplete]);
                if (_markServiced) await InvoiceList.MarkServicedAsync(check.InstancesToService);
                _exportBooked = await InvoiceList.ExportAfterBookAsync(invoice.OrganizationalUnitId ?? Access.OrganizationalUnitId);
            }
            await LoadAsync();
            // The refreshed row carries the real state after booking; if it is no longer listed,
            // the earlier row is kept.
            _open = _list?.Listed?.FirstOrDefault(it => it.Id == invoice.Id) ?? _open;
            if (failure != null) {
                _error = failure;
            } else if (_open.State == InvoiceState.BookingFailed) {
                _error = T.Format("Sapera kunne ikke bogføre faktura {0} - den står som «Bogføring fejlede». Se fakturaen i Sapera.", invoice.Identifier);
            } else if (_open.State is InvoiceState.AccountingBookingInProgress or InvoiceState.BookingStarted) {
                _message = T.Format("Faktura {0} bogføres i Sapera.", invoice.Identifier);
            } else {
                _message = T.Format("Faktura {0} er bogført", invoice.Identifier);
            }
            // Booked with money still to take: offer collecting it straight away.
            if (failure is null && _open.State is InvoiceState.Booked or InvoiceState.PaymentInProgress) {
                _detail = await InvoiceList.DetailAsync(invoice.Id);
                if (_detail.HasUncollectedPayment) {
                    _confirmCollect = true;
                    _collectAfterBooking = true;
                }
            }
        } catch (Exception ex) when (ex is not OutOfMemoryException) {
            _error = Errors.Report(ex);
        } finally {
            _busy = false;
        }
    }
}
