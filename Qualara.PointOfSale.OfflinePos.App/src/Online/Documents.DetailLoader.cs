/*
 * Loads the full detail of one online document by its kind and id: a sales quote, a purchase
 * order, or, for any other kind, a purchase invoice. It calls service clients resolved from the
 * container and maps the result into an immutable DocumentDetail, built up through successive
 * `with` copies. Each branch fetches its entity and returns null when the service yields no value.
 * It then turns the items into DocumentLine rows, collects related documents and derives action
 * flags such as CanOrder or CanBookInvoice from the entity's state. Draft documents trigger extra
 * lookups that other states skip: ordered/reserved quantities, charge settings and supplier VAT.
 */
using System.Security.Cryptography;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Documents
{
    private sealed partial class DetailLoader(DocumentKind kind, int id)
    {
        /// <summary>
        /// Dispatches on kind with two explicit checks, so every kind other than Quotes and
        /// PurchaseOrders falls through to the purchase-invoice path at the end. A null result
        /// means the entity was not found. Callers get no partial detail in that case.
        /// </summary>
        public async Task<DocumentDetail?> LoadAsync(IAppContainer clients)
        {
            if (kind == DocumentKind.Quotes)
            {
                var quoteResponse = await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>().GetSalesOrderQuoteAsync(new GetSalesOrderQuoteRequest
                {
                    Id = id
                });
                // A quote that the service returns without a value ends the load with null before
                // any further calls are made.
                var loaded = quoteResponse.UnwrapValue().GetValueOrDefault();
                if (loaded == null)
                {
                    return null;
                }

                // A null item collection becomes an empty list, so a quote without items still
                // yields a detail with zero lines.
                var quoteItems = loaded.SalesOrderQuoteItems;
                if (quoteItems == null)
                {
                    quoteItems = new List<SalesOrderQuoteItem>();
                }

                // Unit price is derived as Amount / Quantity rounded to two decimals with the
                // default Math.Round (ties to even), e.g. amount 100 and quantity 3 give 33.33. A
                // zero quantity would divide by zero, so the amount itself is shown as the price
                // instead.
                var lines = quoteItems.Select(it => new DocumentLine(it.InventoryItemData?.ProductIdentifier, it.InventoryItemData?.DisplayName ?? "", it.Quantity, (it.Quantity == 0m) ? it.Amount : Math.Round(it.Amount / it.Quantity, 2), it.Amount)).ToList();

                var revisions = await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>().GetSalesOrderQuoteRevisionsAsync(new GetSalesOrderQuoteRevisionsRequest
                {
                    QuoteId = id
                });
                // Other revisions are listed newest first, excluding the quote being shown. An
                // entry without CreatedInfo has no ModifiedAt, so it sorts last and gets an empty
                // date in its title.
                var list = revisions.UnwrapValue().Entities
                    .Where(it => it.Id != id)
                    .OrderByDescending(it => it.CreatedInfo?.ModifiedAt)
                    .Select(it => new RelatedDocument(Texts.LF("Version {0}", it.CreatedInfo?.ModifiedAt.LocalDateTime.ToString("dd-MM-yyyy") ?? "") + " · " + Documents.QuoteStateName(it.State), null, it.Id))
                    .ToList();

                var item = Documents.QuoteRow(loaded);
                string quoteStateName = Documents.QuoteStateName(loaded.State);
                string plainText = Documents.PlainText(loaded.PublicNote);
                decimal totalAmount = loaded.TotalAmount;
                // The final constructor flag is true only for draft quotes. Later `with` steps add
                // the discarded flag, the currency total, the revision list and the customer.
                DocumentDetail documentDetail = new DocumentDetail(item, quoteStateName, plainText, totalAmount, null, lines, loaded.State == SalesOrderQuoteState.Draft);
                documentDetail = documentDetail with { IsDiscardedQuote = loaded.State == SalesOrderQuoteState.Discarded };
                // Needs a separate awaited call to format the total in the quote's currency, so
                // this runs only after the quote has loaded.
                documentDetail = documentDetail with { CurrencyTotal = await Documents.CurrencyTotalAsync(clients, loaded.Currency, loaded.TotalAmount) };
                documentDetail = documentDetail with { Related = list };
                documentDetail = documentDetail with { RelatedTitle = Texts.L("Revisioner") };
                documentDetail = documentDetail with { CustomerId = loaded.Customer?.ActorId };
                return documentDetail;
            }

            if (kind == DocumentKind.PurchaseOrders)
            {
                var orderResponse = await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>().GetPurchaseOrderAsync(new GetPurchaseOrderRequest
                {
                    Id = id
                });
                // A missing purchase order returns null just as a missing quote does.
                var entity = orderResponse.UnwrapValue().GetValueOrDefault();
                if (entity == null)
                {
                    return null;
                }

                var orderItems = entity.PurchaseOrderItems;
                if (orderItems == null)
                {
                    orderItems = new List<PurchaseOrderItem>();
                }

                // Lines are sorted by their Order value once. The same sorted list feeds the
                // document lines, CanOrder and CanInvoiceOrder.
                var orderedLines = orderItems.OrderBy(it => it.Order).ToList();

                Dictionary<(int, int?), decimal> ordered;
                Dictionary<(int, int?), decimal> reserved;
                // Ordered and reserved quantities are only fetched for drafts. The lookup keys are
                // the distinct (ProductId, VariantId) pairs of lines that have item data, so a
                // product repeated over several lines is queried once.
                if (entity.State == PurchaseOrderState.Draft)
                {
                    (ordered, reserved) = await Documents.OrderedAndReservedAsync(clients, entity.OrganizationalUnitId, id, orderedLines
                        .Where(it => it.InventoryItemData != null)
                        .Select(it => (it.InventoryItemData!.ProductId, it.InventoryItemData.VariantId))
                        .Distinct()
                        .ToList());
                }
                else
                {
                    ordered = new Dictionary<(int, int?), decimal>();
                    reserved = new Dictionary<(int, int?), decimal>();
                }

                var purchaseLines = orderedLines.Select(it => Documents.ToDocumentLine(it, ordered, reserved)).ToList();

                // Deliveries and invoices linked to this order are loaded only to build the
                // related-document list below.
                var deliveryResponse = await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().GetPurchaseDeliveriesByPurchaseOrderAsync(new GetPurchaseDeliveriesByPurchaseOrderRequest
                {
                    PurchaseOrderId = id,
                    PropertiesToLoad = PurchaseDeliveryProperties.Basic
                });
                var deliveries = deliveryResponse.UnwrapValue();

                var invoiceResponse = await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().GetPurchaseInvoicesByPurchaseOrderAsync(new GetPurchaseInvoicesByPurchaseOrderRequest
                {
                    PurchaseOrderId = id,
                    PropertiesToLoad = PurchaseInvoiceProperties.Basic
                });
                var invoices = invoiceResponse.UnwrapValue();

                // Deliveries come first and invoices after them. A delivery entry carries its id
                // in the fourth argument with no kind. An invoice entry carries
                // DocumentKind.PurchaseInvoices and its id in the third argument.
                List<RelatedDocument> list = deliveries.Select(it =>
                {
                    string title = Texts.LF("Varemodtagelse {0}", it.Identifier);
                    string stateName;
                    switch (it.State)
                    {
                        case PurchaseDeliveryState.Draft:
                            stateName = Texts.K("Kladde");
                            break;
                        case PurchaseDeliveryState.Processed:
                            stateName = Texts.K("Behandlet");
                            break;
                        case PurchaseDeliveryState.InStock:
                            stateName = Texts.K("På lager");
                            break;
                        case PurchaseDeliveryState.Discarded:
                            stateName = Texts.K("Kasseret");
                            break;
                        // A delivery state without a mapped name falls back to the enum's own
                        // name.
                        default:
                            stateName = it.State.ToString();
                            break;
                    }

                    return new RelatedDocument(title + " · " + Texts.L(stateName), null, null, it.Id);
                }).Concat(invoices.Select(it => new RelatedDocument(Texts.LF("Købsfaktura {0}", it.Identifier) + " · " + Documents.PurchaseStateName(it.State), DocumentKind.PurchaseInvoices, it.Id, null))).ToList();

                var item = Documents.PurchaseOrderRow(entity);
                string orderStateName = Documents.PurchaseOrderStateName(entity);
                decimal totalAmount = entity.TotalAmount;
                DocumentDetail orderDetail = new DocumentDetail(item, orderStateName, null, totalAmount, null, purchaseLines, false);
                orderDetail = orderDetail with { SupplierId = entity.Supplier?.ActorId };
                orderDetail = orderDetail with { OrderHead = new PurchaseOrderHead(entity.SupplierReference, entity.Subject, entity.OrderedDate, entity.State == PurchaseOrderState.Draft) };
                orderDetail = orderDetail with { Related = list };
                // Ordering requires a draft with at least one line, so an empty draft cannot be
                // ordered.
                orderDetail = orderDetail with { CanOrder = entity.State == PurchaseOrderState.Draft && purchaseLines.Count > 0 };
                orderDetail = orderDetail with { CanEditLines = entity.State == PurchaseOrderState.Draft };
                orderDetail = orderDetail with { IsPendingApproval = entity.State == PurchaseOrderState.PendingApproval };
                // Discarding is only offered for drafts where no line has any delivered or
                // invoiced quantity. A single line with 1 delivered blocks it.
                orderDetail = orderDetail with { CanDiscardOrder = entity.State == PurchaseOrderState.Draft && !(entity.PurchaseOrderItems ?? new List<PurchaseOrderItem>()).Any(it => it.DeliveredQuantity != 0m || it.InvoicedQuantity != 0m) };
                orderDetail = orderDetail with { CanMoveOrderToDraft = entity.State == PurchaseOrderState.Ordered };
                // Invoicing stays available while any line is invoiced for less than its quantity,
                // e.g. 5 of 10 invoiced.
                orderDetail = orderDetail with { CanInvoiceOrder = entity.State == PurchaseOrderState.Ordered && orderedLines.Any(it => it.InvoicedQuantity < it.Quantity) };
                // Completion needs the Ordered state and either delivery or invoicing still
                // unfinished (None or partly). An order that is fully delivered and fully invoiced
                // is therefore not offered completion.
                orderDetail = orderDetail with { CanCompleteOrder = entity.State == PurchaseOrderState.Ordered
                    && (entity.DeliveryState == PurchaseOrderDeliveryState.None || entity.DeliveryState == PurchaseOrderDeliveryState.PartlyDelivered
                        || entity.InvoiceState == PurchaseOrderInvoiceState.None || entity.InvoiceState == PurchaseOrderInvoiceState.PartlyInvoiced) };
                return orderDetail;
            }

            // Purchase-invoice path, reached for every kind not handled above.
            var purchaseInvoiceResponse = await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().GetPurchaseInvoiceAsync(new GetPurchaseInvoiceRequest
            {
                Id = id,
                PropertiesToLoad = (PurchaseInvoiceProperties)11
            });
            // A missing invoice returns null before any of the follow-up lookups.
            var purchaseInvoice = purchaseInvoiceResponse.UnwrapValue().GetValueOrDefault();
            if (purchaseInvoice == null)
            {
                return null;
            }

            // Lines keep their Order sequence and carry ids, VAT exemption, financial data and
            // product/variant ids. NotInStock is Quantity minus DeliveredQuantity, e.g. 10 bought
            // and 4 delivered gives 6. NeedsSerials is set only when the product requires
            // instances with the Drafts requirement. Serials come from the instance drafts and are
            // empty when none exist.
            var invoiceLines = (purchaseInvoice.PurchaseInvoiceItems ?? new List<PurchaseInvoiceItem>())
                .OrderBy(it => it.Order)
                .Select(it => new DocumentLine(it.InventoryItemData?.ProductIdentifier, it.InventoryItemData?.DisplayName ?? "", it.Quantity, it.Price, it.Amount) { Id = it.Id, IsExemptVat = it.IsExemptVat, FinancialData = it.FinancialData,
                    ProductId = it.InventoryItemData?.ProductId, VariantId = it.InventoryItemData?.VariantId, Uuid = it.Uuid,
                    // What is not yet in stock, as GetNegativeStockAsync reads an undelivered line: with item data, not
                    // all delivered and not linked to a delivery.
                    NotInStock = it.Quantity - it.DeliveredQuantity, InStock = it.DeliveredQuantity != 0m,
                    CanAddToStock = it.InventoryItemData is not null && it.Quantity != it.DeliveredQuantity && it.PurchaseDeliveryItemReference?.PurchaseDeliveryId is null,
                    NeedsSerials = it.InventoryItemData is { IsProductInstanceRequired: true, InstanceRequirement: Qualara.Inventory.Web.ServiceClients.InstanceRequirementOnPurchaseKind.Drafts },
                    Serials = (it.InstanceDrafts ?? []).Select(draft => ((int?)draft.Id, draft.SerialNumber)).ToList() })
                .ToList();

            // A null result is read as no pending approval. Both CanRequestApproval and CanProcess
            // depend on it.
            var pendingApproval = await Documents.PendingInvoiceApprovalAsync(clients, purchaseInvoice.Id);

            Qualara.Accounting.Web.ServiceClients.Currency? purchaseCurrency;
            // The currency is resolved by loading all currencies and matching this invoice's
            // currency id. It stays null when the invoice has no currency or no currency matches.
            int? currencyId = purchaseInvoice.Currency?.CurrencyId;
            if (currencyId.HasValue)
            {
                int invoiceCurrency = currencyId.GetValueOrDefault();
                var currencies = await clients.Resolve<ICurrencyApiServiceAsyncClient>().GetCurrenciesAsync(new GetCurrenciesRequest());
                purchaseCurrency = currencies.UnwrapValues().FirstOrDefault(it => it.Id == invoiceCurrency);
            }
            else
            {
                purchaseCurrency = null;
            }

            var loadingOrDiscounts = purchaseInvoice.LoadingOrDiscounts;
            IReadOnlyDictionary<int, PurchaseSettingLoadingOrDiscount> chargeSettings;
            // Charge settings are only needed to edit charges on a draft. Other states pass an
            // empty map to PurchaseCharges.
            if (purchaseInvoice.State == PurchaseInvoiceState.Draft)
            {
                chargeSettings = await Documents.ChargeSettingsAsync(clients);
            }
            else
            {
                chargeSettings = new Dictionary<int, PurchaseSettingLoadingOrDiscount>();
            }

            var charges = Documents.PurchaseCharges(loadingOrDiscounts, chargeSettings);

            DocumentDetail invoiceDetail = new DocumentDetail(Documents.PurchaseRow(purchaseInvoice), Documents.PurchaseStateName(purchaseInvoice.State), purchaseInvoice.Note, purchaseInvoice.TotalAmount, purchaseInvoice.RemainingAmount, invoiceLines, false);
            // The detail shows only charges with a non-zero amount. The head (see below) keeps the
            // full list for drafts.
            invoiceDetail = invoiceDetail with { Charges = charges.Where(it => it.Amount != 0m).ToList() };
            invoiceDetail = invoiceDetail with { PendingApproval = pendingApproval };
            invoiceDetail = invoiceDetail with { CanRequestApproval = pendingApproval == null && purchaseInvoice.State == PurchaseInvoiceState.Draft };
            // Processing also needs at least one line, on top of the conditions for requesting
            // approval.
            invoiceDetail = invoiceDetail with { CanProcess = pendingApproval == null && purchaseInvoice.State == PurchaseInvoiceState.Draft && invoiceLines.Count > 0 };

            // Stocking is possible for draft or processed invoices that are not set to skip stock
            // booking. The organizational-unit setting is queried only when those conditions
            // already hold, which saves a service call otherwise.
            bool canStock = (purchaseInvoice.State == PurchaseInvoiceState.Draft || purchaseInvoice.State == PurchaseInvoiceState.Processed) && !purchaseInvoice.ShouldSkipStockBooking;
            if (canStock)
            {
                canStock = !await Documents.PreventManualAddingToStockAsync(clients, purchaseInvoice.OrganizationalUnitId);
            }

            invoiceDetail = invoiceDetail with { CanStock = canStock };
            invoiceDetail = invoiceDetail with { IsDraftInvoice = purchaseInvoice.State == PurchaseInvoiceState.Draft };
            invoiceDetail = invoiceDetail with { CanDiscardInvoice = purchaseInvoice.State == PurchaseInvoiceState.Draft };
            invoiceDetail = invoiceDetail with { CanMoveInvoiceToDraft = purchaseInvoice.State == PurchaseInvoiceState.Processed };
            invoiceDetail = invoiceDetail with { CanBookInvoice = purchaseInvoice.State == PurchaseInvoiceState.Processed };
            invoiceDetail = invoiceDetail with { IsBookedInvoice = purchaseInvoice.State == PurchaseInvoiceState.Booked || purchaseInvoice.State == PurchaseInvoiceState.PaymentInProgress || purchaseInvoice.State == PurchaseInvoiceState.Paid };
            invoiceDetail = invoiceDetail with { IsPaymentBanned = purchaseInvoice.IsBannedFromOutgoingPayments };
            // A blank or whitespace-only booking error becomes null, so it is treated the same as
            // no error.
            invoiceDetail = invoiceDetail with { AccountingBookingError = (string.IsNullOrWhiteSpace(purchaseInvoice.AccountingBookingErrorMessage) ? null : purchaseInvoice.AccountingBookingErrorMessage) };
            // Lines are editable on a draft when no currency was resolved or the invoice carries a
            // rate. A resolved foreign currency without a rate blocks editing.
            invoiceDetail = invoiceDetail with { CanEditLines = purchaseInvoice.State == PurchaseInvoiceState.Draft
                && (purchaseCurrency == null || purchaseInvoice.Currency?.Rate.HasValue == true) };

            SupplierVat? supplierVat = null;
            var supplier = purchaseInvoice.Supplier;
            // Supplier VAT is looked up only for drafts that have a supplier with an actor id. The
            // pattern match skips a null supplier or a null actor id.
            if (purchaseInvoice.State == PurchaseInvoiceState.Draft && supplier?.ActorId is int supplierActorId)
            {
                supplierVat = await Documents.SupplierVatAsync(clients, supplierActorId, supplier.IsExemptVat, purchaseInvoice.OrganizationalUnitId);
            }

            invoiceDetail = invoiceDetail with { SupplierVat = supplierVat };

            int? actorId = purchaseInvoice.Supplier?.ActorId;
            PurchaseInvoiceHead purchaseInvoiceHead = new PurchaseInvoiceHead(actorId, purchaseInvoice.SupplierReference, purchaseInvoice.InvoiceDate, purchaseInvoice.PaymentDate);
            purchaseInvoiceHead = purchaseInvoiceHead with { ExpectedTotal = purchaseInvoice.ExpectedTotal };
            purchaseInvoiceHead = purchaseInvoiceHead with { CurrencyId = purchaseCurrency?.Id };
            purchaseInvoiceHead = purchaseInvoiceHead with { CurrencyCode = purchaseCurrency?.IsoCode };
            // The rate is only copied when a currency was resolved, keeping it consistent with
            // CurrencyId and CurrencyCode.
            purchaseInvoiceHead = purchaseInvoiceHead with { CurrencyRate = (purchaseCurrency == null) ? null : purchaseInvoice.Currency?.Rate };
            // Charges are editable head data only while the invoice is a draft. Other states get
            // null.
            purchaseInvoiceHead = purchaseInvoiceHead with { Charges = (purchaseInvoice.State == PurchaseInvoiceState.Draft) ? charges : null };
            purchaseInvoiceHead = purchaseInvoiceHead with { PaymentKind = purchaseInvoice.PaymentKind };
            purchaseInvoiceHead = purchaseInvoiceHead with { BankRegistrationNumber = purchaseInvoice.BankRegistrationNumber };
            purchaseInvoiceHead = purchaseInvoiceHead with { BankAccountNumber = purchaseInvoice.BankAccountNumber };
            purchaseInvoiceHead = purchaseInvoiceHead with { Iban = purchaseInvoice.InternationalBankAccountNumber };
            purchaseInvoiceHead = purchaseInvoiceHead with { Bic = purchaseInvoice.BankIdentifierCode };
            purchaseInvoiceHead = purchaseInvoiceHead with { FikCode = purchaseInvoice.FikNumber?.FikCode };
            purchaseInvoiceHead = purchaseInvoiceHead with { FikPaymentId = purchaseInvoice.FikNumber?.IdentificationNumber };
            purchaseInvoiceHead = purchaseInvoiceHead with { FikCreditorNumber = purchaseInvoice.FikNumber?.CreditorNumber };

            PurchaseInvoiceState state = purchaseInvoice.State;
            // Outgoing payments are only checked for BookingInProgress or Booked invoices. In
            // every other state the flag stays false without a service call.
            bool hasOutgoingPayment = state == PurchaseInvoiceState.BookingInProgress || state == PurchaseInvoiceState.Booked;
            if (hasOutgoingPayment)
            {
                hasOutgoingPayment = await Documents.HasOutgoingPaymentAsync(clients, purchaseInvoice.Id);
            }

            // Field access on the head is derived from the state together with the
            // outgoing-payment result, then attached to the detail as its last step.
            purchaseInvoiceHead = purchaseInvoiceHead with { Access = PurchaseInvoiceHeadAccess.For(state, hasOutgoingPayment) };
            invoiceDetail = invoiceDetail with { InvoiceHead = purchaseInvoiceHead };
            return invoiceDetail;
        }
    }
}
