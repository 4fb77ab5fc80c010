/*
 * Sends purchase invoice operations (booking, stock adjustment differences, accounting retry,
 * taking into and off stock, order matching and line edits) to the purchase invoice API client.
 * Each operation runs inside access.Session.CallAsync with a lambda that resolves
 * IPurchaseInvoiceApiServiceAsyncClient and passes its own method name as the second argument.
 * Server result codes are turned into user text through exhaustive switches: some methods return
 * that text (null or empty for success), others throw InvalidOperationException. Matching an
 * invoice line to an order either changes the line alone or splits it into a matched share and a
 * remainder line, both sent in one update request.
 */
using Qualara.Core;
using Qualara.Core.Container;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Works on purchase invoices: book, stock, adjustment, retry, order matching.
/// </summary>
public sealed partial class Documents
{
    // ── Purchase invoices ────────────────────────────────────────────────

    public async Task<IReadOnlyList<string>> BookPurchaseInvoicesAsync(IReadOnlyList<(int Id, string Number)> invoices)
    {
        // All ids go out in one booking request; the response is then matched back to the callers'
        // numbers by id.
        var e = await access.Session.CallAsync(async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().BookPurchaseInvoicesAsync(new()
        {
            PurchaseInvoiceIds = [.. invoices.Select(it => it.Id)],
        })).UnwrapValue(), nameof(BookPurchaseInvoicesAsync));

        // Ids must be unique in invoices, because ToDictionary throws on a duplicate key.
        var numbers = invoices.ToDictionary(it => it.Id, it => it.Number);
        // Only results that are present and not successful become messages, so an empty list means
        // nothing was refused. A missing Results counts as empty. An id with no known number is
        // shown as "#" plus the id, e.g. "#42: " followed by the refusal text.
        return [.. (e.Results ?? [])
            .Select(it => (it.Key, Result: it.GetValueOrDefault()))
            .Where(it => it.Result is not null && !it.Result.IsSuccess)
            .Select(it => $"{numbers.GetValueOrDefault(it.Key, $"#{it.Key}")}: {BookRefusal(it.Result!.ResultCode, it.Result.ErrorMessage)}")];
    }

    /// <summary>
    /// Loads the server's stock adjustment difference for one invoice and turns each item that has
    /// a purchase line into a display row. The row's unit prices are derived per unit of the line's
    /// quantity.
    /// </summary>
    public async Task<IReadOnlyList<StockAdjustmentRow>> StockAdjustmentDifferenceAsync(int invoiceId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
            var e = (await api.GetPurchaseInvoiceStockAdjustmentDifferenceAsync(new()
            {
                PurchaseInvoiceId = invoiceId,
            })).UnwrapValue();
            // The cast gives the collection expression a target type inside the lambda. Items
            // without a PurchaseItem are dropped.
            return (IReadOnlyList<StockAdjustmentRow>)[.. (e.ItemsDifference ?? [])
                .Where(it => it.PurchaseItem is not null)
                .Select(it =>
                {
                    var line = it.PurchaseItem!;
                    // Net unit price: the discount per unit is subtracted as an absolute value, so
                    // its sign does not matter. Example: Price 100, DiscountAmount -20, Quantity 4
                    // gives 100 - 5 = 95. A zero quantity keeps the plain price and avoids
                    // division by zero.
                    var price = line.Quantity == 0 ? line.Price : Math.Round(line.Price - Math.Abs(line.DiscountAmount / line.Quantity), 2);
                    // Actual unit cost is the difference amount per unit, e.g. Amount 40 over
                    // Quantity 4 gives 10, and 0 when the quantity is 0.
                    var actual = line.Quantity == 0 ? 0 : Math.Round(it.Amount / line.Quantity, 2);
                    return new StockAdjustmentRow(
                        $"{line.InventoryItemData?.ProductIdentifier} {line.InventoryItemData?.DisplayName}".Trim(),
                        line.Quantity, price, it.ActualCostPrice, actual, it.Amount);
                })];
        }, nameof(StockAdjustmentDifferenceAsync));
    }

    public async Task<string?> RetryPurchaseInvoiceAccountingAsync(int invoiceId)
    {
        var e = await access.Session.CallAsync(async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
            .RetryPurchaseInvoiceAccountingBookingAsync(new()
        {
            PurchaseInvoiceId = invoiceId,
        })).UnwrapValue(), nameof(RetryPurchaseInvoiceAccountingAsync));
        // Null means the retry succeeded. Any other known code maps to a message, and an unknown
        // code throws.
        return e switch
        {
            RetryPurchaseInvoiceAccountingBookingResultCode.Success => null,
            RetryPurchaseInvoiceAccountingBookingResultCode.IncorrectState => Texts.L("Købsfakturaen er ikke bogført."),
            RetryPurchaseInvoiceAccountingBookingResultCode.NoBookingError => Texts.L("Købsfakturaen har ingen bogføringsfejl."),
            RetryPurchaseInvoiceAccountingBookingResultCode.AlreadyHaveAppendixNo => Texts.L("Købsfakturaen er allerede bogført i regnskabet."),
            RetryPurchaseInvoiceAccountingBookingResultCode.FinancialAccountPreventsBooking => Texts.LF("Købsfaktura kan ikke bogføres, da den bruger en finanskonto der ikke tillader bogføring: {0}", ""),
            _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(e),
        };
    }

    /// <summary>
    /// Loads the invoice with its items and throws InvalidOperationException when the server
    /// returns no invoice.
    /// </summary>
    async Task<PurchaseInvoice> PurchaseInvoiceAsync(int invoiceId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
            var e = (await api.GetPurchaseInvoiceAsync(new()
            {
                Id = invoiceId,
                PropertiesToLoad = PurchaseInvoiceProperties.Items,
            })).UnwrapValue().GetValueOrDefault() ?? throw new InvalidOperationException(Texts.L("Købsfakturaen findes ikke længere i Sapera."));
            return e;
        }, nameof(PurchaseInvoiceAsync));
    }

    /// <summary>
    /// Maps a booking result code to refusal text. Success gives an empty string, and detail is
    /// used only for the financial account refusal, where null becomes empty. A code not listed
    /// throws through ExhaustiveMatch.Failed.
    /// </summary>
    static string BookRefusal(PurchaseInvoiceBookResultCode code, string? detail) => code switch
    {
        PurchaseInvoiceBookResultCode.AlreadyBooked => Texts.L("Købsfaktura er allerede bogført."),
        PurchaseInvoiceBookResultCode.NotExists => Texts.L("Købsfakturaen findes ikke længere i Sapera."),
        PurchaseInvoiceBookResultCode.NotReady => Texts.L("Købsfaktura skal være behandlet."),
        PurchaseInvoiceBookResultCode.FailedToCreateStockDraftEntries => Texts.L("Oprettelse af lagerpostering fejlede."),
        PurchaseInvoiceBookResultCode.InvoiceDateIsNotFilled => Texts.L("Fakturadato er påkrævet."),
        PurchaseInvoiceBookResultCode.InvoiceDateIsInClosedOrAbsentPeriod => Texts.L("Bogføring kan ikke gennemføres i lukket eller manglende finansperiode."),
        PurchaseInvoiceBookResultCode.DifferentAccountingMetadataRecordsAreUsed => Texts.L("Et andet regnskab er brugt."),
        PurchaseInvoiceBookResultCode.DifferentInventoryMetadataRecordsAreUsed => Texts.L("Andet lager er brugt."),
        PurchaseInvoiceBookResultCode.ProductCategoryPreventsBooking => Texts.L("Købsfaktura kan ikke bogføres. Gennemse venligst produktkategori på linjerne."),
        PurchaseInvoiceBookResultCode.AttachmentNotExists => Texts.L("Købsfaktura skal have mindst én vedhæftning."),
        PurchaseInvoiceBookResultCode.TotalNotMetExpected => Texts.L("Total stemmer ikke med forventet beløb."),
        PurchaseInvoiceBookResultCode.BookOriginalInvoiceFirst => Texts.L("Oprindelig faktura er ikke bogført. Venligst bogfør oprindelige faktura først."),
        PurchaseInvoiceBookResultCode.SupplierReferenceDuplicateNotAllowed => Texts.L("Handling blokeret grundet duplikat."),
        PurchaseInvoiceBookResultCode.FinancialAccountPreventsBooking => Texts.LF("Købsfaktura kan ikke bogføres, da den bruger en finanskonto der ikke tillader bogføring: {0}", detail ?? ""),
        PurchaseInvoiceBookResultCode.NotApproved => Texts.L("Købsfakturaen skal godkendes, før den kan bogføres."),
        PurchaseInvoiceBookResultCode.ClaimedItemNotFullyCovered => Texts.L("En købsfakturalinje med reklamation er ikke fuldt dækket af sin reklamation. Match reklamationen igen, så linjen bliver delt, og bogfør derefter."),
        PurchaseInvoiceBookResultCode.Success => "",
        _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(code),
    };

    // ── Stock ────────────────────────────────────────────────────────────

    /// <summary>
    /// Stock that would go negative if the invoice were taken into stock on
    /// <paramref name="deliveryDate"/> — the movements a "previous period" alert comes
    /// from. A delivery date in an earlier financial period books into it.
    /// </summary>
    public Task<IReadOnlyList<NegativeStock>> NegativeStockAsync(int invoiceId, int? lineId, DateTimeOffset deliveryDate) =>
        GetNegativeStockAsync(invoiceId, lineId, deliveryDate);

    /// <summary>
    /// Puts the invoice — or one line of it — into stock on <paramref name="deliveryDate"/>,
    /// the date the alert above priced movements on.
    /// </summary>
    public async Task AddInvoiceToStockAsync(int invoiceId, Guid? lineUuid, DateTimeOffset deliveryDate, decimal? quantity)
    {
        // The value the lambda returns is discarded; only the success checks matter.
        await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
            // With a line uuid, only that line goes into stock and the optional quantity is sent.
            // Without one, the whole invoice goes and quantity is not used.
            if (lineUuid is { } line)
            {
                (await api.AddPurchaseInvoiceItemToStockAsync(new()
                {
                    ItemUuid = line,
                    DeliveryDate = deliveryDate.ToOptional(),
                    Quantity = quantity?.ToOptional(),
                })).EnsureSuccess();
            }
            else
            {
                (await api.AddPurchaseInvoiceToStockAsync(new()
                {
                    PurchaseInvoiceId = invoiceId,
                    DeliveryDate = deliveryDate.ToOptional(),
                })).EnsureSuccess();
            }
            return true;
        }, nameof(AddInvoiceToStockAsync));
    }

    /// <summary>
    /// Orders matching each line by the line's own product — purchase orders sending
    /// the same goods as different goods from the same supplier are not suggested.
    /// The line's quantity travels along so an order that would take two deliveries
    /// to cover comes back as two matches.
    /// </summary>
    public async Task<IReadOnlyDictionary<int, IReadOnlyList<OrderLineMatch>>> OrderMatchesAsync(int invoiceId) =>
        await access.Session.CallAsync(clients => FetchOrderMatchesAsync(clients, invoiceId), nameof(OrderMatchesAsync));

    /// <summary>
    /// Links one invoice line to an order line (and to a receipt line when the match has one). When
    /// the match does not fit, the line is split so the order takes only its share.
    /// </summary>
    public async Task MatchInvoiceLineAsync(int invoiceId, int lineId, OrderLineMatch match)
    {
        // Built before the fit check so both paths send the same order and receipt references. The
        // receipt reference is set only when ReceiptItemId has a value, and a null
        // ReceiptIdentifier is sent as an empty string.
        var update = new ChangePurchaseInvoiceItemModelUpdate
        {
            ItemId = lineId,
            PurchaseOrderItemReference = new PurchaseOrderItemReference
            {
                PurchaseOrderId = match.OrderId,
                PurchaseOrderIdentifier = match.OrderIdentifier,
                PurchaseOrderItemId = match.OrderItemId,
            }.ToOptional(),
            PurchaseDeliveryItemReference = match.ReceiptItemId is { } receiptItem
                ? new PurchaseDeliveryItemReference
                {
                    PurchaseDeliveryId = match.ReceiptId,
                    PurchaseDeliveryIdentifier = match.ReceiptIdentifier ?? "",
                    PurchaseDeliveryItemId = receiptItem,
                }.ToOptional()
                : null,
        };

        // The line alone when the whole amount of that order's line fits its OPEN
        // quantity — a second part of an order automates the same way the first does.
        if (match.Fits)
        {
            await UpdatePurchaseInvoiceAsync(invoiceId, update);
            return;
        }

        // Split: this line keeps the share the order takes, a copy keeps the rest for
        // the next match — the same shape a delivery's split has.
        var source = (await access.Session.CallAsync(async clients =>
        {
            // The invoice is fetched fresh so the split uses the server's current quantity,
            // discount and fields. A missing invoice or line throws before anything is written.
            var api = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
            var e = (await api.GetPurchaseInvoiceAsync(new()
            {
                Id = invoiceId,
                PropertiesToLoad = PurchaseInvoiceProperties.Items,
            })).UnwrapValue().GetValueOrDefault();
            return e;
        }, nameof(MatchInvoiceLineAsync)) ?? throw new InvalidOperationException(Texts.L("Købsfakturaen findes ikke længere i Sapera.")))
            .PurchaseInvoiceItems?.FirstOrDefault(it => it.Id == lineId)
            ?? throw new InvalidOperationException(Texts.L("Linjen findes ikke længere i Sapera."));
        // Lines that carry instance drafts are never split here; the method throws instead.
        if ((source.InstanceDrafts ?? []).Count > 0)
        {
            throw new InvalidOperationException(Texts.L("En linje med serienumre deles i Sapera."));
        }
        // The matched line keeps the match quantity, and the remainder gets what is left, which is
        // negative if the match quantity exceeds the line's.
        var share = match.Quantity;
        var rest = source.Quantity - share;
        // Discount is prorated by quantity and the remainder gets the exact difference, so the two
        // parts always add up to the original discount. Example: discount 10, quantity 4, share 3
        // gives 7.5 here and 2.5 on the copy.
        var prorated = source.Quantity == 0 ? 0 : Math.Round(source.DiscountAmount * share / source.Quantity, 2);
        update.Quantity = share.ToOptional();
        update.DiscountAmount = prorated.ToOptional();
        // A new Guid per call identifies the copy, and Order + 1 places it right after the source
        // line.
        var remainder = new CreatePurchaseInvoiceItemModelUpdate
        {
            Uuid = Guid.NewGuid().ToOptional(),
            Order = (source.Order + 1).ToOptional(),
            Quantity = rest,
            Price = source.Price,
            DiscountAmount = source.DiscountAmount - prorated,
            IsExemptVat = source.IsExemptVat,
            InventoryItemData = source.InventoryItemData,
            FinancialData = source.FinancialData,
        };

        // The copy carries the line as it is — product, location, financials.
        var location = source.Location;
        // Location is copied only when the source has one; otherwise it stays null on the copy.
        remainder.Location = location is null ? null : location.ToOptional();
        // The changed line and the new remainder go in one request, so the server receives the
        // split as a single update.
        var result = await access.Session.CallAsync(async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
            .UpdatePurchaseInvoiceAsync(new()
        {
            EntityId = invoiceId,
            ModelUpdates = [update, remainder],
        })).UnwrapValue(), nameof(MatchInvoiceLineAsync));
        // Any code other than Success becomes an exception whose message includes the code.
        if (result.Code is not UpdatePurchaseInvoiceResultCode.Success)
        {
            throw new InvalidOperationException(Texts.LF("Sapera gemte ikke købsfakturaen: {0}", result.Code));
        }
    }

    /// <summary>
    /// Takes the given lines of the invoice back off stock. <c>null</c> when Sapera
    /// did it, the refusal otherwise.
    /// </summary>
    public async Task<string?> RemoveInvoiceFromStockAsync(int invoiceId, IReadOnlyList<int> lineIds)
    {
        // All line ids go in one request; the result kind decides what is returned.
        var result = await access.Session.CallAsync(async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
            .RemovePurchaseInvoiceItemsFromStockAsync(new()
            {
                PurchaseInvoiceId = invoiceId,
                ItemIds = lineIds,
            })).UnwrapValue(), nameof(RemoveInvoiceFromStockAsync));
        // Null means the lines came off stock. Each known refusal kind maps to a message, and an
        // unknown kind throws.
        return result.Kind switch
        {
            RemovePurchaseInvoiceItemsFromStockResultKind.Success => null,
            RemovePurchaseInvoiceItemsFromStockResultKind.StockCannotBeReverted => Texts.L("Lageret kan ikke føres tilbage (noget af det er solgt eller flyttet)."),
            RemovePurchaseInvoiceItemsFromStockResultKind.StockAppendixDoesNotExist => Texts.L("Lagerbilaget findes ikke."),
            RemovePurchaseInvoiceItemsFromStockResultKind.NotInDraftState => Texts.L("Kun en kladde kan tage linjer fra lager."),
            _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(result.Kind),
        };
    }

    // ── Changes to the whole invoice ────────────────────────────────────

    /// <summary>Changed line alone — Sapera balances the invoice on its own.</summary>
    public async Task SavePurchaseInvoiceLineAsync(int invoiceId, DocumentLine before, decimal quantity, decimal price)
    {
        // Nothing is sent when neither quantity nor price changed.
        if (quantity == before.Quantity && price == before.Price)
        {
            return;
        }
        // Only changed fields are set. The unchanged one stays null, so only the field that
        // differs is sent.
        await UpdatePurchaseInvoiceAsync(invoiceId, new ChangePurchaseInvoiceItemModelUpdate
        {
            ItemId = before.Id,
            Quantity = quantity != before.Quantity ? quantity.ToOptional() : null,
            Price = price != before.Price ? price.ToOptional() : null,
        });
    }
}
