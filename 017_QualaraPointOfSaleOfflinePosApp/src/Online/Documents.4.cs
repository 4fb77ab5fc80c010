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
        var e = await access.Session.CallAsync(async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().BookPurchaseInvoicesAsync(new()
        {
            PurchaseInvoiceIds = [.. invoices.Select(it => it.Id)],
        })).UnwrapValue(), nameof(BookPurchaseInvoicesAsync));

        // Ids must be unique here, since ToDictionary throws on a duplicate. A result key with no
        // known number is shown as "#id".
        var numbers = invoices.ToDictionary(it => it.Id, it => it.Number);
        // Only refusals are returned. Successes and empty results are dropped, and a missing
        // Results collection counts as none, so an empty list means nothing was refused.
        return [.. (e.Results ?? [])
            .Select(it => (it.Key, Result: it.GetValueOrDefault()))
            .Where(it => it.Result is not null && !it.Result.IsSuccess)
            .Select(it => $"{numbers.GetValueOrDefault(it.Key, $"#{it.Key}")}: {BookRefusal(it.Result!.ResultCode, it.Result.ErrorMessage)}")];
    }

    public async Task<IReadOnlyList<StockAdjustmentRow>> StockAdjustmentDifferenceAsync(int invoiceId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
            var e = (await api.GetPurchaseInvoiceStockAdjustmentDifferenceAsync(new()
            {
                PurchaseInvoiceId = invoiceId,
            })).UnwrapValue();
            return (IReadOnlyList<StockAdjustmentRow>)[.. (e.ItemsDifference ?? [])
                .Where(it => it.PurchaseItem is not null)
                .Select(it =>
                {
                    var line = it.PurchaseItem!;
                    // Price net of the per-unit discount, taking the discount's size whatever its
                    // sign. For example, price 100 with discount 30 over 3 units gives 90. A zero
                    // quantity keeps the list price and avoids dividing by zero.
                    var price = line.Quantity == 0 ? line.Price : Math.Round(line.Price - Math.Abs(line.DiscountAmount / line.Quantity), 2);
                    // Actual per-unit cost from the difference amount. For example, amount 10 over
                    // 4 units gives 2.5. A zero quantity yields 0 instead of dividing.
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
        // An unlisted code throws, so a new result never passes silently as success.
        return e switch
        {
            RetryPurchaseInvoiceAccountingBookingResultCode.Success => null,
            RetryPurchaseInvoiceAccountingBookingResultCode.Failure => Texts.L("Købsfakturaen er ikke bogført."),
            RetryPurchaseInvoiceAccountingBookingResultCode.AccountingError => Texts.L("Købsfakturaen har ingen bogføringsfejl."),
            RetryPurchaseInvoiceAccountingBookingResultCode.AlreadyBooked => Texts.L("Købsfakturaen er allerede bogført i regnskabet."),
            RetryPurchaseInvoiceAccountingBookingResultCode.FinancialAccountTransactionMissingPostingFlags => Texts.LF("Købsfaktura kan ikke bogføres, da den bruger en finanskonto der ikke tillader bogføring: {0}", ""),
            _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(e),
        };
    }

    async Task<PurchaseInvoice> PurchaseInvoiceAsync(int invoiceId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
            // A missing invoice surfaces as an exception with a localized text rather than a null.
            var e = (await api.GetPurchaseInvoiceAsync(new()
            {
                Id = invoiceId,
                PropertiesToLoad = PurchaseInvoiceProperties.FinancialData,
            })).UnwrapValue().GetValueOrDefault() ?? throw new InvalidOperationException(Texts.L("Købsfakturaen findes ikke længere i Sapera."));
            return e;
        }, nameof(PurchaseInvoiceAsync));
    }

    /// <summary>
    /// Every known code maps to a text, and an unknown code throws instead of showing a blank
    /// refusal.
    /// </summary>
    static string BookRefusal(PurchaseInvoiceBookResultCode code, string? detail) => code switch
    {
        PurchaseInvoiceBookResultCode.AlreadyBooked => Texts.L("Købsfaktura er allerede bogført."),
        PurchaseInvoiceBookResultCode.NotFound => Texts.L("Købsfakturaen findes ikke længere i Sapera."),
        PurchaseInvoiceBookResultCode.NotProcessed => Texts.L("Købsfaktura skal være behandlet."),
        PurchaseInvoiceBookResultCode.StockCreationFailed => Texts.L("Oprettelse af lagerpostering fejlede."),
        PurchaseInvoiceBookResultCode.PurchaseInvoiceDateMustBeSpecified => Texts.L("Fakturadato er påkrævet."),
        PurchaseInvoiceBookResultCode.AccountingNotInOpenFinancialPeriod => Texts.L("Bogføring kan ikke gennemføres i lukket eller manglende finansperiode."),
        PurchaseInvoiceBookResultCode.AnotherAccountingUsed => Texts.L("Et andet regnskab er brugt."),
        PurchaseInvoiceBookResultCode.AnotherStockUsed => Texts.L("Andet lager er brugt."),
        PurchaseInvoiceBookResultCode.PurchaseInvoiceCantBeBooked => Texts.L("Købsfaktura kan ikke bogføres. Gennemse venligst produktkategori på linjerne."),
        PurchaseInvoiceBookResultCode.MissingAttachment => Texts.L("Købsfaktura skal have mindst én vedhæftning."),
        PurchaseInvoiceBookResultCode.AttachmentRequired => Texts.L("Købsfaktura skal have mindst én vedhæftning."),
        PurchaseInvoiceBookResultCode.AmountsDoesntMatch => Texts.L("Total stemmer ikke med forventet beløb."),
        PurchaseInvoiceBookResultCode.OriginalInvoiceNotBooked => Texts.L("Oprindelig faktura er ikke bogført. Venligst bogfør oprindelige faktura først."),
        PurchaseInvoiceBookResultCode.DuplicateBlocked => Texts.L("Handling blokeret grundet duplikat."),
        PurchaseInvoiceBookResultCode.FinancialAccountTransactionMissingPostingFlags => Texts.LF("Købsfaktura kan ikke bogføres, da den bruger en finanskonto der ikke tillader bogføring: {0}", detail ?? ""),
        PurchaseInvoiceBookResultCode.MustBeApproved => Texts.L("Købsfakturaen skal godkendes, før den kan bogføres."),
        PurchaseInvoiceBookResultCode.ClaimedItemNotExhausted => Texts.L("En købsfakturalinje med reklamation er ikke fuldt dækket af sin reklamation. Match reklamationen igen, så linjen bliver delt, og bogfør derefter."),
        PurchaseInvoiceBookResultCode.Success => "",
        _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(code),
    };

    // ── Stock ────────────────────────────────────────────────────────────

    /// <summary>
    /// Stock that would go negative if the invoice were taken into stock on
    /// <paramref name="deliveryDate"/> — the movements a "previous period" alert comes
    /// from. A delivery date in an earlier financial period books into it.
    /// </summary>
    public async Task<IReadOnlyList<NegativeStock>> NegativeStockAsync(int invoiceId, int? lineId, DateTimeOffset deliveryDate)
    {
        async Task<IReadOnlyList<NegativeStock>> compute(IAppContainer clients)
        {
            var api = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
            var result = (await api.CalculateNegativeStockForAddToStockAsync(new()
            {
                PurchaseInvoiceId = invoiceId,
                DeliveryDate = deliveryDate,
            })).UnwrapValue();

            // The whole invoice or just this line — whatever the user is about to stock,
            // so the alert never warns for a line that isn't going anywhere yet.
            IEnumerable<PurchaseInvoiceItemNegativeStock> items = result.NegativeStockItems ?? [];
            if (lineId is { } line)
            {
                items = items.Where(it => it.PurchaseItem?.ItemId == line);
            }

            // A movement the invoice itself books predicts nothing — Stock-in-on-receipt
            // always stocks defective lines out, and what this returns used to open the
            // alert on every one of them.
            IReadOnlyList<StockTransaction> movements = [.. items
                .SelectMany(it => it.NegativeStockTransactions ?? [])
                .Where(it => it.Action is not RestockAction.PurchaseInvoice
                    and not RestockAction.StockPurchaseInvoiceDefective
                    and not RestockAction.AdjustFromPurchaseInvoice)];

            // The summary message is used only when no structured movement survived the filter
            // above.
            if (movements.Count == 0 && result.HasNegativeStock == true && result.Message?.Message is { Length: > 0 } correction)
            {
                // Stock-taking / adjustment report this as the one line of the moment,
                // positioned on the very line a previous-period entry would belong to —
                // so querying per line returns it once for every line, and the
                // whole-invoice write then trips STK0005 ("For hvert produkt kun én
                // justering pr. måned") once per line in a row. Only the
                // whole-invoice query sees it: a per-line contraction scopes it.
                if (lineId is null)
                {
                    throw new InvalidOperationException(correction);
                }
                return [];
            }

            var structured = movements.Select(it => new NegativeStock(
                    it.ProductIdentifier,
                    it.ProductDisplayName,
                    it.Location?.Key,
                    it.PeriodEndDate?.ToLocalTime(),
                    it.QuantityAfter,
                    it.Quantity,
                    it.SortValue))
                .ToList();
            // Structured rows win. The message-based fallback below is reached only when there are
            // none.
            if (structured.Count > 0)
            {
                return structured;
            }

            // A previous-period movement has no period, so it arrives as the message of a
            // line keyed only by its ItemId — calculate maps that back onto the line it
            // came from. Before calculate knew which line it was for, a flow like this
            // carried its movements only here, and the app read nothing but the
            // structured rows above: it stocked onto a previous period without warning.
            var message = result.HasNegativeStock == true ? result.Message?.Message : null;
            // Only lines with an id and a non-blank message become warnings, each carrying its own
            // message.
            return [.. items.Where(it => it.PurchaseItem is { Id: not null } && !string.IsNullOrWhiteSpace(it.Message?.Message))
                .Select(it => new NegativeStock(it.PurchaseItem!.InventoryItemData?.ProductIdentifier,
                    it.PurchaseItem.InventoryItemData is { DisplayName: { Length: > 0 } d } ? d
                        : it.PurchaseItem.InventoryItemData?.ProductName,
                    it.PurchaseItem.Location, it.AccountingUntil?.ToLocalTime(),
                    it.Value?.ToDecimal(), it.Quantity?.ToDecimal(), it.SortValue?.ToDecimal(),
                    it.Message!.Message))];
        }
        return await access.Session.CallAsync(compute, nameof(NegativeStockAsync));
    }

    /// <summary>
    /// Puts the invoice — or one line of it — into stock on <paramref name="deliveryDate"/>,
    /// the date the alert above priced movements on.
    /// </summary>
    public async Task AddInvoiceToStockAsync(int invoiceId, Guid? lineUuid, DateTimeOffset deliveryDate, decimal? quantity)
    {
        await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
            // With a line Uuid, only that line is stocked, optionally with a quantity. Otherwise
            // the whole invoice is stocked and the quantity is not sent.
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
            // The value only gives CallAsync a result; failures already threw in EnsureSuccess.
            return true;
        }, nameof(AddInvoiceToStockAsync));
    }

    /// <summary>
    /// Orders matching each line by the line's own product — purchase orders sending
    /// the same goods as different goods from the same supplier are not suggested.
    /// The line's quantity travels along so an order that would take two deliveries
    /// to cover comes back as two matches.
    /// </summary>
    public async Task<IReadOnlyDictionary<int, IReadOnlyList<OrderLineMatch>>> OrderMatchesAsync(int invoiceId)
    {
        async Task<IReadOnlyDictionary<int, IReadOnlyList<OrderLineMatch>>> find(IAppContainer clients)
        {
            var api = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
            var empty = new EmptyFindQueryOptions();
            var invoice = (await api.GetPurchaseInvoiceAsync(new()
            {
                Id = invoiceId,
                PropertiesToLoad = PurchaseInvoiceProperties.Items,
            })).UnwrapValue() ?? throw new InvalidOperationException(Texts.L("Købsfakturaen findes ikke længere i Sapera."));
            // Lines without an item id or with zero quantity take no part in matching. If none
            // remain, the result is empty and no order queries are made.
            var lines = (invoice.PurchaseInvoiceItems ?? [])
                .Where(it => it.InventoryItemData?.ItemId is not null && it.Quantity != 0)
                .ToList();
            if (lines.Count == 0)
            {
                return new Dictionary<int, IReadOnlyList<OrderLineMatch>>();
            }

            // Ordered lines alone — the delivery line is not one the invoice can take
            // from, and returning it stocked the same goods in twice.
            IReadOnlyList<PurchaseOrderItemView> orderLines = [.. (await api.FindPurchaseOrderItemsViewAsync(new()
            {
                Statuses = [PurchaseOrderItemStatus.Ordered],
                Options = empty,
            })).UnwrapValue()];

            // A delivery out of an order comes out of its open quantity: receiving the
            // order's first part leaves a second delivery only three bottles instead of
            // the full case, and matching is by identifier — OrderItemId is not in the
            // projection. Without this, a case line matched both parts in full.
            var received = new Dictionary<(int OrderId, string Identifier), decimal>();
            Optional<PurchaseDeliveryItemView> after = new None<PurchaseDeliveryItemView>();
            // Deliveries are paged 500 at a time, keyed on Id after the last row seen. A page
            // shorter than 500 ends the loop, so an exact multiple of 500 costs one extra empty
            // request.
            while (true)
            {
                var page = (await api.FindPurchaseDeliveryItemsViewAsync(new()
                {
                    Statuses = [PurchaseDeliveryItemStatus.Purchased],
                    Options = new WindowFindQueryOptions(500, "Id", after),
                })).UnwrapValue();
                foreach (var delivery in page.NotNone())
                {
                    var key = (delivery.PurchaseOrderId, delivery.ProductIdentifier);
                    // Received quantities add up per order and identifier, so several partial
                    // deliveries of one product reduce the same open quantity.
                    received[key] = received.GetValueOrDefault(key) + delivery.Quantity;
                }
                if (page.Count < 500)
                {
                    break;
                }
                after = page[^1].ToOptional<PurchaseDeliveryItemView>();
            }

            Dictionary<(int OrderId, string Identifier), List<PurchaseOrderItemView>> ordered = [];
            Dictionary<int, bool> reachedList = [];
            foreach (var item in orderLines)
            {
                if (item.State is PurchaseOrderItemState.Canceled or PurchaseOrderItemState.Completed)
                {
                    continue;
                }
                // Open quantity is the ordered amount minus what deliveries for that order and
                // identifier already received. A fully received line, or an over-received one, is
                // skipped.
                var outstanding = item.Quantity - received.GetValueOrDefault((item.OrderId, item.ProductIdentifier));
                if (outstanding <= 0)
                {
                    continue;
                }
                // Every line the order holds, paged until the product's state is known —
                // cutting off at the first hundred judged products further down the order
                // open that were there all along.
                Optional<PurchaseOrderItem> ordersAfter = new None<PurchaseOrderItem>();
                // Pages of 200 of the same order, continuing after the last row's Id until a short
                // page.
                while (true)
                {
                    var more = (await api.FindPurchaseOrderItemsAsync(new()
                    {
                        Statuses = [PurchaseOrderItemStatus.Ordered],
                        Options = new WindowFindQueryOptions(200, "Id", ordersAfter),
                        PurchaseOrderIds = [item.OrderId],
                    })).UnwrapValue();
                    foreach (var line in more)
                    {
                        var product = (line.InventoryItemData?.ProductIdentifier
                            ?? line.ProductData?.ProductIdentifier)?.Trim();
                        // Products compare trimmed and ignoring case. An order line with no
                        // identifier never matches anything.
                        if (string.IsNullOrEmpty(item.ProductIdentifier)
                            || !string.Equals(product, item.ProductIdentifier, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        ordered[(item.OrderId, item.ProductIdentifier)] = (ordered
                            .GetValueOrDefault((item.OrderId, item.ProductIdentifier)) ?? []).Append(item).ToList();
                        reachedList[item.OrderId] = true;
                    }
                    if (more.Count < 200)
                    {
                        break;
                    }
                    ordersAfter = more[^1].ToOptional<PurchaseOrderItem>();
                }
            }
            // Orders with no product line recorded in reachedList. These are offered as open
            // suggestions after the direct matches.
            var unreached = orderLines
                .Select(it => it.OrderId)
                .Distinct()
                .Where(it => reachedList.GetValueOrDefault(it) == false)
                .ToList();
            var result = new Dictionary<int, IReadOnlyList<OrderLineMatch>>();
            foreach (var line in lines)
            {
                // A line without an order id looks up key 0, and one without an identifier looks
                // up "". Both simply find no match and get only suggestions.
                var match = ordered.GetValueOrDefault((line.PurchaseOrderId ?? 0,
                    line.ProductIdentifier ?? line.ProductData?.ProductIdentifier ?? ""))
                    ?? [];
                // Only orders that appear exactly once among the ordered lines become direct
                // targets. Matches on orders with several lines are left out and counted in multi,
                // which shrinks the room for suggestions below.
                var orders = match.Where(it => orderLines.Count(link => link.OrderId == it.OrderId) == 1).ToList();
                var multi = match.Count - orders.Count;
                // The targets plus the multi count, plus suggestions from unreached orders, stay
                // within 8 per line. For example, 2 targets and 1 multi leave room for 5. An order
                // already among the targets is never suggested twice, and suggestions carry the
                // invoice line's own quantity.
                var targets = orders
                    .Select(it => new OrderLineMatch(it.OrderId, it.OrderIdentifier, it.Id, it.Quantity, it.DeliveryId, it.DeliveryIdentifier))
                    .ToList();
                // An order holding several of the product is never settled, link or
                // no link — repeated from the orders the header suggested gave only its
                // first product, so a supplier with three beers brought one of them and
                // matched every line of that product into it.
                targets.AddRange(unreached.Select(it => new OrderLineMatch(it, "", 0, line.Quantity))
                    .Where(target => targets.All(it => it.OrderId != target.OrderId))
                    .Take(Math.Max(8 - targets.Count - multi, 0)));
                result[line.Id] = targets;
            }
            return result;
        }
        return await access.Session.CallAsync(find, nameof(OrderMatchesAsync));
    }

    public async Task MatchInvoiceLineAsync(int invoiceId, int lineId, OrderLineMatch match)
    {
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
        // A line with serial-number drafts is refused before anything is written, so no partial
        // split is ever saved for it.
        if ((source.InstanceDrafts ?? []).Count > 0)
        {
            throw new InvalidOperationException(Texts.L("En linje med serienumre deles i Sapera."));
        }
        var share = match.Quantity;
        var rest = source.Quantity - share;
        // The discount follows the share taken. For example, discount 30 on 10 units with a share
        // of 4 gives 12 here, and the copy keeps 18 and 6 units. A zero source quantity gives 0,
        // so the copy carries the whole discount.
        var prorated = source.Quantity == 0 ? 0 : Math.Round(source.DiscountAmount * share / source.Quantity, 2);
        update.Quantity = share.ToOptional();
        update.DiscountAmount = prorated.ToOptional();
        // The copy sits right after the source line (Order + 1) and gets a fresh Uuid, so it is
        // created as a new line, not matched to an existing one.
        var remainder = new CreatePurchaseInvoiceItemModelUpdate
        {
            Uuid = Guid.NewGuid().ToOptional(),
            Order = (source.Order + 1).ToOptional(),
            Quantity = rest,
            Price = source.Price,
            DiscountAmount = source.DiscountAmount - prorated,
            IsExemptVat = source.IsExemptVat,
        };

        // The copy carries the line as it is — product, location, financials.
        var location = source.Location;
        // A missing location stays unset on the copy rather than being sent as an explicit value.
        remainder.Location = location is null ? null : location.ToOptional();
        remainder.InventoryItemData = source.InventoryItemData;
        remainder.FinancialData = source.FinancialData;
        // The changed line and its copy go in one update, so the quantities are saved together and
        // the invoice never holds only half of the split.
        var result = await access.Session.CallAsync(async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
            .UpdatePurchaseInvoiceAsync(new()
        {
            EntityId = invoiceId,
            ModelUpdates = [update, remainder],
        })).UnwrapValue(), nameof(MatchInvoiceLineAsync));
        // Anything but Success is raised with the result code, so the caller never treats a
        // refused split as matched.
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
        var result = await access.Session.CallAsync(async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
            .RemovePurchaseInvoiceItemsFromStockAsync(new()
            {
                PurchaseInvoiceId = invoiceId,
                ItemIds = lineIds,
            })).UnwrapValue(), nameof(RemoveInvoiceFromStockAsync));
        // Done maps to null, the other known kinds to a refusal text, and an unknown kind throws.
        return result.Kind switch
        {
            RemovePurchaseInvoiceItemsFromStockResultKind.Done => null,
            RemovePurchaseInvoiceItemsFromStockResultKind.NotPossible => Texts.L("Lageret kan ikke føres tilbage (noget af det er solgt eller flyttet)."),
            RemovePurchaseInvoiceItemsFromStockResultKind.NotFound => Texts.L("Lagerbilaget findes ikke."),
            RemovePurchaseInvoiceItemsFromStockResultKind.NotADraft => Texts.L("Kun en kladde kan tage linjer fra lager."),
            _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(result.Kind),
        };
    }

    // ── Changes to the whole invoice ────────────────────────────────────

    /// <summary>Changed line alone — Sapera balances the invoice on its own.</summary>
    public async Task SavePurchaseInvoiceLineAsync(int invoiceId, DocumentLine before, decimal quantity, decimal price)
    {
        // An unchanged line sends no request at all.
        if (quantity == before.Quantity && price == before.Price)
        {
            return;
        }
        // Only changed fields are sent; a null leaves that field as Sapera has it.
        await UpdatePurchaseInvoiceAsync(invoiceId, new ChangePurchaseInvoiceItemModelUpdate
        {
            ItemId = before.Id,
            Quantity = quantity != before.Quantity ? quantity.ToOptional() : null,
            Price = price != before.Price ? price.ToOptional() : null,
        });
    }
}
