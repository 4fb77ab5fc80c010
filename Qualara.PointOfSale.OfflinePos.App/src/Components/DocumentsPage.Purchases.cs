/*
 * Handles the purchase-side actions of the documents page: invoice approval, attachments, creating
 * invoices and orders, serial numbers, line matching, stocking, booking, restocking and moving
 * lines onto sales orders. Most actions hand their work to ChangeAsync as a delegate. Many first
 * check _open and return a completed task when no document is open. The methods share page fields
 * such as _open, _approvers, _attachments, _toStock, _restock and _linesForOrder, and reset the
 * related fields only after the server call succeeds. A refusal that the server returns as a
 * string is thrown as InvalidOperationException inside the delegate, so the resets after it do not
 * run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Qualara.PointOfSale.OfflinePos.App.Components
{
    public partial class DocumentsPage
    {
        /// <summary>Lookup of responsible colleagues. A slow older search never overwrites the
        /// newest text.</summary>
        private async Task SearchApproversAsync()
        {
            // The text is captured before awaiting so it can be compared afterwards. For example,
            // if a search for "an" is still running when the user types "ann", the "an" result
            // arrives with _approverSearch equal to "ann" and is dropped.
            var search = _approverSearch;
            try
            {
                var hits = await Docs.SearchApproversAsync(search);
                if (_approverSearch == search)
                {
                    _approverHits = hits;
                }
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                // This method does not go through ChangeAsync, so failures are written to _error
                // here; OutOfMemoryException is left to propagate.
                _error = Errors.Report(ex);
            }
        }

        /// <summary>The invoice's responsible colleagues, with the first one chosen.</summary>
        private Task LoadApproversAsync(int invoiceId) => ChangeAsync(async () =>
        {
            _approvers = await Docs.InvoiceApproversAsync(invoiceId);
            // FirstOrDefault on the tuple list gives the default tuple when the list is empty, so
            // _approverId becomes 0 when the invoice has no approvers.
            _approverId = _approvers.FirstOrDefault().Id;
            // The lookup starts empty for each invoice that is loaded.
            _approverSearch = "";
            _approverHits = Array.Empty<(int Id, string Name)>();
        });

        private void ChooseApprover(int userId, string name)
        {
            // A user who is not yet in the loaded list is put at the front, so the selection has
            // an entry for _approverId. When _approvers is null nothing is added, but the id is
            // still set.
            if (_approvers is { } current && current.All(it => it.Id != userId))
            {
                _approvers = new[] { (Id: userId, Name: name) }.Concat(current).ToArray();
            }
            _approverId = userId;
            _approverSearch = "";
            _approverHits = Array.Empty<(int Id, string Name)>();
        }

        /// <summary>One way to mark an invoice checked or to take the checking away, so the
        /// comment, the responsible colleague and, when approving, the order picked go
        /// alongside whichever was chosen.</summary>
        private Task InvoiceApprovalAsync(InvoiceApprovalStep step, int id) =>
            _open is null
                ? Task.CompletedTask
                : ChangeAsync(async () =>
                {
                    // The picked order is sent only for Approve. Taking the approval away sends
                    // null even if an order was picked.
                    var error = await Docs.InvoiceApprovalAsync(
                        step,
                        id,
                        _approvalComment,
                        _approverId,
                        step is InvoiceApprovalStep.Approve ? _approvalOrderId : null);
                    // A non-null string is the server's refusal. Throwing here skips the resets
                    // below, so the comment and the choices stay for another attempt.
                    if (error is not null)
                    {
                        throw new InvalidOperationException(error);
                    }
                    // After success the approval inputs are emptied and the approver and order
                    // lists are dropped.
                    _approvers = null;
                    _approvalComment = "";
                    _approvalOrders = null;
                    _approvalOrderId = null;
                });

        /// <summary>The order picked for approving takes its place in the choice at once.</summary>
        private void PickApprovalOrder(SalesOrderListItem order)
        {
            // Picking an order closes the order picker.
            _pickApprovalOrder = false;
            // The order is appended only if the loaded choice does not already hold it, so the
            // select has an option matching _approvalOrderId. When _approvalOrders is null, only
            // the id is set.
            if (_approvalOrders is { } choice && choice.All(it => it.Id != order.Id))
            {
                choice.Add((order.Id, order.Identifier));
            }
            _approvalOrderId = order.Id;
        }

        /// <summary>Sets the type of a purchase invoice's attachment; an empty choice clears
        /// it.</summary>
        private Task SetAttachmentTypeAsync(int invoiceId, OrderAttachment item, ChangeEventArgs e) =>
            ChangeAsync(async () =>
            {
                // The select's value is parsed as an id. For example, "7" sends 7, while an empty
                // or non-numeric value sends null.
                await Files.SetPurchaseInvoiceAttachmentTypeAsync(
                    item.Id,
                    int.TryParse(e.Value?.ToString(), out var id) ? id : null);
                // Reloading shows the stored type in the list.
                await RefreshAttachmentsAsync(invoiceId);
            });

        /// <summary>The pictures that go with the open document, read at once.</summary>
        private Task LoadAttachmentsAsync(int invoiceId) =>
            ChangeAsync(() => RefreshAttachmentsAsync(invoiceId));

        /// <summary>
        /// Shared by loading, adding, typing and deleting attachments. Kind decides whether quote
        /// or purchase invoice attachments are read, and it runs inside the caller's ChangeAsync.
        /// </summary>
        private async Task RefreshAttachmentsAsync(int invoiceId)
        {
            // Any kind other than Quotes reads purchase invoice attachments.
            _attachments = Kind is DocumentKind.Quotes
                ? await Files.QuoteAttachmentsAsync(invoiceId)
                : await Files.PurchaseInvoiceAttachmentsAsync(invoiceId);
            // Attachment types are read only while the field is null, so later refreshes reuse the
            // list already loaded.
            if (Kind is DocumentKind.PurchaseInvoices && _attachmentTypes is null)
            {
                _attachmentTypes = await Files.AttachmentTypesAsync();
            }
            // The first PDF is shown by itself only when nothing is shown yet, so an attachment
            // already on display stays after a refresh. The MIME type comparison ignores case.
            if (Kind is DocumentKind.PurchaseInvoices && _attachmentShown is null
                && _attachments.FirstOrDefault(it =>
                    string.Equals(it.MimeType, "application/pdf", StringComparison.OrdinalIgnoreCase)) is { } pdf)
            {
                await ShowAsync(pdf);
            }
        }

        /// <summary>New bytes, read at once and sent on.</summary>
        private Task AddAttachmentAsync(int invoiceId, InputFileChangeEventArgs e) =>
            ChangeAsync(async () =>
            {
                // The whole file is buffered in memory before it is sent on.
                using var memory = new MemoryStream();
                // The read is capped at 20 × 1024 × 1024 = 20,971,520 bytes, and a larger file
                // makes the read fail.
                await e.File.OpenReadStream(20L * 1024 * 1024).CopyToAsync(memory);
                if (Kind is DocumentKind.Quotes)
                {
                    await Files.AddQuoteAttachmentAsync(invoiceId, e.File.Name, e.File.ContentType, memory.ToArray());
                }
                else
                {
                    await Files.AddPurchaseInvoiceAttachmentAsync(
                        invoiceId, e.File.Name, e.File.ContentType, memory.ToArray());
                }
                // The refresh may show the new file at once if it is the first PDF of a purchase
                // invoice and nothing was shown before.
                await RefreshAttachmentsAsync(invoiceId);
            });

        /// <summary>A picture gone for good, together with what was shown from it.</summary>
        private Task DeleteAttachmentAsync(int invoiceId, OrderAttachment item) =>
            ChangeAsync(async () =>
            {
                if (Kind is DocumentKind.Quotes)
                {
                    await Files.DeleteQuoteAttachmentAsync(item.Id);
                }
                else
                {
                    await Files.DeletePurchaseInvoiceAttachmentAsync(item.Id);
                }
                // The shown content may come from the deleted item, so it is cleared. Because it
                // is now null, the refresh can show the first remaining PDF of a purchase invoice.
                _attachmentShown = null;
                await RefreshAttachmentsAsync(invoiceId);
            });

        /// <summary>
        /// The user's click goes through ChangeAsync. RefreshAttachmentsAsync calls ShowAsync
        /// directly because it already runs inside one.
        /// </summary>
        private Task ShowAttachmentAsync(OrderAttachment item) => ChangeAsync(() => ShowAsync(item));

        private async Task ShowAsync(OrderAttachment item)
        {
            var content = await Files.ContentAsync(item.MediaItemId);
            // The fallback applies only to the data URL; the stored tuple keeps item.MimeType even
            // when it is blank.
            var mime = string.IsNullOrWhiteSpace(item.MimeType) ? "application/octet-stream" : item.MimeType;
            // The whole content is base64-encoded into the URL, which makes it about 4/3 of the
            // byte size: each 3 bytes become 4 characters.
            _attachmentShown = (item.Title, item.MimeType, $"data:{mime};base64,{Convert.ToBase64String(content)}");
        }

        /// <summary>A purchase invoice made from a supplier's receipt, or from the supplier
        /// alone.</summary>
        private Task CreateInvoiceAsync(CustomerListItem? supplier, InvoiceableReceipt? receipt)
        {
            // The receipt choice closes before the work starts, so it is gone even if creating the
            // invoice fails.
            _receiptChoice = null;
            return ChangeAsync(async () =>
            {
                // Without a receipt the supplier must be given; the null-forgiving operator
                // assumes the caller passes one.
                var id = receipt is not null
                    ? await Docs.CreatePurchaseInvoiceFromReceiptAsync(receipt.Id)
                    : await Docs.CreatePurchaseInvoiceAsync(supplier!.Id, supplier.Name);
                // The list reloads as the grid's selected list: "Til betaling" never holds a new
                // draft, and a filter the grid is not told of would stay under "Alle".
                await LoadAsync();
                // The document is opened after the reload, so it is already present in the
                // reloaded list.
                await OpenAsync(id);
            });
        }

        /// <summary>Serial numbers split on new lines, commas and semicolons, each once.</summary>
        private Task AddSerialsAsync(DocumentLine line)
        {
            if (_open is not { } doc)
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                // Entries are trimmed, empty ones are removed and duplicates are dropped. For
                // example, "A1\r\nA2, A1;;" becomes ["A1", "A2"], because trimming also removes
                // the '\r'.
                var numbers = _serialsText
                    .Split(new[] { '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                    .Distinct()
                    .ToList();
                // Nothing is sent when there are no numbers, and the text is left as typed.
                if (numbers.Count == 0)
                {
                    return;
                }
                await Docs.AddPurchaseInvoiceSerialsAsync(doc.Row.Id, line.Id, numbers);
                // The text is cleared only after the server call succeeds.
                _serialsText = "";
            });
        }

        private Task RemoveSerialAsync(DocumentLine line, int draftId)
        {
            if (_open is not { } doc)
            {
                return Task.CompletedTask;
            }
            // The serial is removed by the open invoice's id, the line id and draftId, with no
            // reset afterwards.
            return ChangeAsync(() => Docs.RemovePurchaseInvoiceSerialAsync(doc.Row.Id, line.Id, draftId));
        }

        /// <summary>Matches one invoice line as chosen.</summary>
        private Task MatchLineAsync(DocumentLine line, OrderLineMatch match)
        {
            if (_open is not { } doc)
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                await Docs.MatchInvoiceLineAsync(doc.Row.Id, line.Id, match);
                // The matching choice closes only after a successful match.
                _matchingLine = null;
            });
        }

        /// <summary>Starts the choice of stocking one line, or the whole invoice, dated today and
        /// with what is still not in stock.</summary>
        private Task AskToStock(DocumentLine? line)
        {
            // The date is today at local midnight with the local offset. The quantity is the
            // line's NotInStock, or 0 for the whole invoice, where it is not sent. The
            // negative-stock check runs straight away for that date.
            _toStock = new(line, new DateTimeOffset(DateTime.Today), line?.NotInStock ?? 0m);
            return SetToStockDateAsync(_toStock.Date);
        }

        /// <summary>Reads which stock would go negative when stocked on the chosen date.</summary>
        private async Task SetToStockDateAsync(DateTimeOffset date)
        {
            // Both a pending choice and an open document are needed, otherwise the date is not
            // even stored.
            if (_toStock is not { } choice || _open is not { } doc)
            {
                return;
            }
            // The date is stored before the request, so the choice shows it even if the check
            // fails.
            _toStock = choice with { Date = date };
            try
            {
                // choice is the record from before the with expression; only Date differs, so its
                // Line is the same.
                _negativeStock = await Docs.NegativeStockAsync(doc.Row.Id, choice.Line?.Id, date);
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                // A failed check is logged, not shown to the user, and null is left as the answer.
                Errors.Log(ex);
                _negativeStock = null;
            }
        }

        private Task ToStockAsync()
        {
            if (_open is not { } doc || _toStock is not { } choice)
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                // A quantity is sent only for a single line whose amount was changed. For example,
                // with NotInStock 5, a quantity of 3 sends 3 and a quantity of 5 sends null; the
                // whole invoice always sends null.
                await Docs.AddInvoiceToStockAsync(
                    doc.Row.Id,
                    choice.Line?.Uuid,
                    choice.Date,
                    choice.Line is not null && choice.Quantity != choice.Line.NotInStock
                        ? choice.Quantity
                        : null);
                // The choice closes after the stocking succeeds.
                _toStock = null;
            });
        }

        /// <summary>Takes the given lines off stock again; the server says what refuses.</summary>
        private Task FromStockAsync(IReadOnlyList<DocumentLine> lines)
        {
            if (_open is not { } doc)
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                // All line ids go in one call, and a returned message is thrown as the error.
                var error = await Docs.RemoveInvoiceFromStockAsync(doc.Row.Id, lines.Select(it => it.Id).ToList());
                if (error is not null)
                {
                    throw new InvalidOperationException(error);
                }
            });
        }

        /// <summary>Books what is ticked in one go and says afterwards how many went and which
        /// were refused, and why.</summary>
        private async Task BookTickedAsync()
        {
            // This method manages _busy and _error itself instead of using ChangeAsync; the
            // finally block clears _busy even when the call fails.
            _busy = true;
            _error = null;
            _bulkBookMessage = null;
            try
            {
                // The ticked invoices are copied as id and number pairs before awaiting, so later
                // ticking does not change what is counted.
                var ticked = _ticked.Select(it => (it.Id, it.Number)).ToList();
                var refused = await Docs.BookPurchaseInvoicesAsync(ticked);
                // refused holds one text per refused invoice. For example, 10 ticked with 2
                // refused reports 8 of 10, with the two reasons joined by "; ".
                _bulkBookMessage = refused.Count == 0
                    ? T.Format("{0} købsfakturaer bogføres.", ticked.Count)
                    : T.Format(
                        "{0} af {1} bogføres. Ikke bogført: {2}",
                        ticked.Count - refused.Count,
                        ticked.Count,
                        string.Join("; ", refused));
                // The list is reloaded only when the booking call returned; after an exception it
                // is not reloaded.
                await LoadAsync();
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                // OfflineException gets a fixed translated message; any other failure goes through
                // Errors.Report.
                _error = ex is OfflineException
                    ? T["Sapera kan ikke nås lige nu."]
                    : Errors.Report(ex);
            }
            finally
            {
                _busy = false;
            }
        }

        /// <summary>Another attempt at the accounting entry of a booking left hanging.</summary>
        private Task RetryAccountingAsync()
        {
            if (_open is not { } doc)
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                // A returned message is thrown so ChangeAsync handles it like the other refusals.
                var error = await Docs.RetryPurchaseInvoiceAccountingAsync(doc.Row.Id);
                if (error is not null)
                {
                    throw new InvalidOperationException(error);
                }
            });
        }

        private Task BookInvoiceAsync()
        {
            if (_open is not { } doc)
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                // The earlier message is cleared, and _booking stays true while waiting. The
                // finally block resets it, but a failure still propagates to ChangeAsync.
                _bookMessage = null;
                _booking = true;
                try
                {
                    _bookMessage = await Docs.BookPurchaseInvoiceAsync(doc.Row.Id);
                }
                finally
                {
                    _booking = false;
                }
            });
        }

        /// <summary>Processes the purchase invoice; a refusal becomes an error and a question is
        /// kept to be asked.</summary>
        private Task ProcessAsync(bool duplicateAccepted)
        {
            if (_open is not { } doc)
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                // Any earlier question is cleared first. A refusal throws and leaves no question;
                // otherwise the new question, which may be null, is kept.
                _processQuestion = null;
                var check = await Docs.ProcessPurchaseInvoiceAsync(doc.Row.Id, duplicateAccepted);
                if (check?.Refusal is { } refusal)
                {
                    throw new InvalidOperationException(refusal);
                }
                _processQuestion = check?.Question;
            });
        }

        /// <summary>
        /// A quantity the user has edited wins over the recommendation; with neither, the quantity
        /// is 0.
        /// </summary>
        private decimal RestockQuantity(RestockSuggestion row) =>
            _restockQuantities.TryGetValue(row, out var quantity) ? quantity : row.Recommended ?? 0m;

        private void ChooseRestock(RestockSuggestion row, bool chosen)
        {
            if (chosen)
            {
                _restockChosen.Add(row);
            }
            else
            {
                _restockChosen.Remove(row);
            }
        }

        /// <summary>The supplier's restock suggestions, with those recommended above nought
        /// ticked.</summary>
        private Task LoadRestockAsync(int supplierId) =>
            ChangeAsync(async () =>
            {
                // Both collections are cleared before reading, so ticks and quantities from an
                // earlier supplier do not carry over.
                _restockChosen.Clear();
                _restockQuantities.Clear();
                _restock = await Docs.RestockSuggestionsAsync(supplierId);
                // The pattern is false for a null recommendation, so rows without one start
                // unticked.
                foreach (var row in _restock.Where(it => it.Recommended is > 0))
                {
                    _restockChosen.Add(row);
                }
            });

        /// <summary>Only what is ticked and above nought goes on the order, at its cost
        /// price.</summary>
        private Task AddRestockAsync()
        {
            if (_open is not { } doc)
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                // A null _restock adds nothing, and lines are added in the order of _restock.
                foreach (var row in _restock?.Where(_restockChosen.Contains) ?? [])
                {
                    // A ticked row whose quantity is 0 is skipped. Each line is a separate call,
                    // so a failure midway leaves the earlier lines added and _restock kept.
                    if (RestockQuantity(row) is { } quantity and > 0)
                    {
                        await Docs.AddPurchaseOrderLineAsync(
                            doc.Row.Id,
                            row.ProductId,
                            row.VariantId,
                            row.Name,
                            quantity,
                            row.CostPrice);
                    }
                }
                _restock = null;
            });
        }

        /// <summary>Every line of the opened document that names a product and has a
        /// quantity.</summary>
        private void ChooseLinesForOrder(DocumentDetail doc) =>
            _linesForOrder = doc.Lines
                .Where(it => it.ProductId is > 0 && it.Quantity > 0)
                .ToList();

        /// <summary>
        /// The line is removed first, so ticking it again never puts it in the list twice and only
        /// moves it to the end; a null list is left alone.
        /// </summary>
        private void ToggleLineForOrder(DocumentLine line, bool chosen)
        {
            _linesForOrder?.Remove(line);
            if (chosen)
            {
                _linesForOrder?.Add(line);
            }
        }

        /// <summary>A new sales order for the customer, with the name and the two ways to reach
        /// them, and the chosen lines following onto it.</summary>
        private Task LinesToNewOrderAsync(CustomerListItem customer)
        {
            _pickOrderCustomer = false;
            // A customer known only on the device is refused with a message, and the chosen lines
            // stay because the method returns before they are taken.
            if (customer.IsOnDevice)
            {
                _error = T["Kunden er ikke i Sapera endnu - den kan vælges, når kassen har sendt den."];
                return Task.CompletedTask;
            }
            // The lines are taken and the choice cleared before the work, so the choice closes
            // even if creating the order fails.
            var lines = _linesForOrder;
            _linesForOrder = null;
            if (lines is not { Count: > 0 })
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                // The order is created first, the lines are added to it, and then the caller is
                // asked to open it.
                var orderId = await Docs.CreateSalesOrderForCustomerAsync(
                    customer.Id, customer.Name, customer.Email, customer.Phone);
                await Docs.AddInvoiceLinesToOrderAsync(orderId, lines);
                await OnOpenOrder.InvokeAsync(orderId);
            });
        }

        private Task LinesToOrderAsync(SalesOrderListItem order)
        {
            _pickOrder = false;
            var lines = _linesForOrder;
            _linesForOrder = null;
            // Unlike LinesToNewOrderAsync, this also needs an open document, although the chosen
            // lines are cleared either way.
            if (_open is null || lines is not { Count: > 0 })
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                await Docs.AddInvoiceLinesToOrderAsync(order.Id, lines);
                await OnOpenOrder.InvokeAsync(order.Id);
            });
        }

        /// <summary>Makes a purchase invoice from the open order and opens it.</summary>
        private Task InvoiceOrderAsync()
        {
            if (_open is not { } doc)
            {
                return Task.CompletedTask;
            }
            return ChangeAsync(async () =>
            {
                // The new invoice is opened through the caller's callback, not by reloading this
                // page.
                var invoiceId = await Docs.CreatePurchaseInvoiceFromOrderAsync(doc.Row.Id);
                await OnOpenDocument.InvokeAsync((DocumentKind.PurchaseInvoices, invoiceId));
            });
        }

        /// <summary>A new purchase order or invoice for the supplier; an invoice first offers the
        /// supplier's receipts that can still be invoiced.</summary>
        private Task NewOrderAsync(CustomerListItem supplier)
        {
            _pickSupplier = false;
            return ChangeAsync(async () =>
            {
                // For a purchase invoice with receipts that can still be invoiced, only the
                // receipt choice is shown and nothing is created yet; CreateInvoiceAsync does that
                // after a pick.
                if (Kind is DocumentKind.PurchaseInvoices)
                {
                    var receipts = await Docs.InvoiceableReceiptsAsync(supplier.Id);
                    if (receipts.Count > 0)
                    {
                        _receiptChoice = (supplier, receipts);
                        return;
                    }
                }
                // Any kind other than PurchaseInvoices creates a purchase order.
                var id = Kind is DocumentKind.PurchaseInvoices
                    ? await Docs.CreatePurchaseInvoiceAsync(supplier.Id, supplier.Name)
                    : await Docs.CreatePurchaseOrderAsync(supplier.Id, supplier.Name);
                await LoadAsync();
                await OpenAsync(id);
            });
        }

        private Task AddProductAsync(ProductHit hit)
        {
            _pickProduct = false;
            if (_open is not { } doc)
            {
                return Task.CompletedTask;
            }
            // A variant is appended to the name; for example, "Shirt" with variant "Red" gives
            // "Shirt · Red".
            var name = hit.Name + (hit.VariantName is { } variant ? " · " + variant : "");
            // Both kinds add one unit. Invoice lines carry the supplier's VAT and order lines pass
            // null.
            return ChangeAsync(Kind is DocumentKind.PurchaseInvoices
                ? () => Docs.AddPurchaseInvoiceLineAsync(doc.Row.Id, hit.ProductId, hit.VariantId, name, 1m, doc.SupplierVat)
                : () => Docs.AddPurchaseOrderLineAsync(doc.Row.Id, hit.ProductId, hit.VariantId, name, 1m, null));
        }

        /// <summary>Quantity and price as the Danish way shows them, where a comma is the decimal
        /// separator; the sales price is kept empty where there is none.</summary>
        private void EditLine(DocumentLine line)
        {
            _editLine = line;
            // For example, 2.5 shows as "2,5", 3 shows as "3" and a price of 12.5 shows as
            // "12,50".
            _lineQuantity = line.Quantity.ToString("0.##", Danish);
            _linePrice = line.Price.ToString("0.00", Danish);
            _lineRemark = line.Remark ?? string.Empty;
            _lineSalesPrice = line.SalesPrice is { } salesPrice ? salesPrice.ToString("0.00", Danish) : string.Empty;
            // The sales-price question starts unasked each time a line is opened for editing.
            _askProductSalesPrice = false;
        }

        /// <summary>Sets whether a purchase invoice line is exempt.</summary>
        private Task SetLineExemptAsync(DocumentLine line, bool exempt) =>
            _open is not { } doc
                ? Task.CompletedTask
                : ChangeAsync(() => Docs.SetPurchaseInvoiceLineExemptAsync(doc.Row.Id, line, exempt));
    }
}
