/*
 * Saves order and quotation edits to Sapera and looks up prices, currencies, exchange rates and
 * related products for the order editor. Every remote call goes through the session's CallAsync,
 * which hands the lambda a container for resolving service clients. Header changes are found by
 * comparing a before and an after OrderEdit and turning each difference into a model update, so
 * unchanged fields are not sent. Creating an order runs CreateAsync, then CreateHeaderAsync, then
 * SaveAsync, then SaveLinesAsync. SaveAsync sends the header before the lines, and it calls
 * TakeHeaderFrom on the original only after Sapera reports Success.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.Kernel;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public sealed partial class OrderEditing
{
    /// <summary>The price of the product in the customer's default sales price type, if it has one.</summary>
    private async Task<decimal?> CustomerTypePriceAsync(int customerId, int productId, int organizationalUnitId)
    {
        // A MisaviaRefusedException from either call gives null, the same result as having no
        // price type or no price. Callers cannot tell a refusal from a missing price.
        try
        {
            return await _session.CallAsync(async clients =>
            {
                var debtors = clients.Resolve<IDebtorCategoryApiServiceAsyncClient>();
                // GetValueOrDefault lets the reply be empty, leaving debtor null, which the next
                // line handles.
                var debtor = (await debtors.GetActorDebtorPreferencesAsync(new GetActorDebtorPreferencesRequest
                {
                    ActorId = customerId,
                    OrganizationalUnitId = organizationalUnitId.ToOptional()
                })).UnwrapValue().GetValueOrDefault();
                // With no preferences, or no default sales price type, the price lookup is skipped
                // and null is returned.
                if (debtor?.DefaultSalesPriceTypeId is not { } priceTypeId) return null;

                var prices = clients.Resolve<ISalesPriceApiServiceAsyncClient>();
                // Only the customer's one price type is requested, so the first entry of the reply
                // is the only one used.
                var reply = (await prices.GetProductSalesPricesAsync(new GetProductSalesPricesRequest
                {
                    OrganizationalUnitId = organizationalUnitId.ToOptional(),
                    ProductId = productId,
                    SalesPriceTypesIds = [priceTypeId]
                })).UnwrapValue();
                // The result is null if the reply is empty, if its first entry has no value, or if
                // that entry has no sales price.
                return reply.FirstOrDefault()?.GetValueOrDefault()?.SalesPrice?.Amount;
            }, "CustomerTypePriceAsync");
        }
        catch (MisaviaRefusedException)
        {
            return null;
        }
    }

    // ---- quotations --------------------------------------------------------------------------

    /// <summary>Saves a quotation's header changes.</summary>
    private async Task UpdateQuoteAsync(int quoteId, List<IModelUpdateContract<SalesOrderQuote>> updates)
    {
        // All header updates go in one command, so Sapera gets the quotation changes together.
        var reply = await _session.CallAsync(async clients =>
        {
            var api = clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>();
            return (await api.UpdateSalesOrderQuoteAsync(new UpdateSalesOrderQuoteCommand
            {
                EntityId = quoteId,
                ModelUpdates = updates
            })).UnwrapValue();
        }, "UpdateQuoteAsync");

        // Any code but Success throws, so the caller never continues as if the quotation were saved.
        if (reply.Code != UpdateSalesOrderQuoteResultCode.Success)
        {
            throw new InvalidOperationException(Texts.LF("Sapera gemte ikke tilbuddet: {0}", reply.Code));
        }
    }

    /// <summary>
    /// Builds the quotation's update list from before to after. For example, if only Email changed,
    /// the list holds one customer-data update with only Email set, followed by whatever
    /// FieldUpdates returns.
    /// </summary>
    private static List<IModelUpdateContract<SalesOrderQuote>> QuoteHeaderUpdates(OrderEdit before,
        OrderEdit after)
    {
        var updates = new List<IModelUpdateContract<SalesOrderQuote>>();
        if (after.CustomerId != before.CustomerId || after.Email != before.Email ||
            after.Phone != before.Phone || after.DeliveryAddress != before.DeliveryAddress)
        {
            // Inside the customer update, only the parts that differ are set; the rest stay unset.
            var customer = new SetSalesOrderQuoteCustomerDataModelUpdate();
            if (after.CustomerId != before.CustomerId)
            {
                // When CustomerId became null, Actor is set with a null Value rather than left
                // unset. A missing CustomerName becomes an empty string.
                customer.Actor = new Optional<SalesActorDescriptor>
                {
                    Value = after.CustomerId is { } customerId
                        ? new SalesActorDescriptor { ActorId = customerId, FullName = after.CustomerName ?? "" }
                        : null
                };
            }

            if (after.DeliveryAddress != before.DeliveryAddress)
            {
                customer.Address = new Optional<AddressDescriptor> { Value = Descriptor(after.DeliveryAddress) };
            }

            if (after.Email != before.Email) customer.Email = new Optional<string> { Value = Clean(after.Email) };
            if (after.Phone != before.Phone) customer.Phone = new Optional<string> { Value = Clean(after.Phone) };
            updates.Add(customer);
        }

        // Subject, references, notes, VAT exemption and type are gathered into one update. It is
        // added only if CompareString or one of the checks below sets changed.
        var change = new ChangeSalesOrderQuoteModelUpdate();
        bool changed = false;
        CompareString(before.Subject, after.Subject, v => change.Subject = v);
        CompareString(before.RequisitionNumber, after.RequisitionNumber, v => change.RequisitionNumber = v);
        CompareString(before.CustomerReferenceNumber, after.CustomerReferenceNumber,
            v => change.CustomerReferenceNumber = v);
        CompareString(before.PublicNote, after.PublicNote, v => change.PublicNoteSource = v);
        CompareString(before.InternalNote, after.InternalNote, v => change.InternalNoteSource = v);
        if (after.IsExemptVat != before.IsExemptVat)
        {
            change.IsExemptVat = after.IsExemptVat.ToOptional();
            changed = true;
        }

        // The type is compared only when before has an Id; with a before that has no Id, no type
        // change is sent.
        if (before.Id is not null && after.TypeId != before.TypeId)
        {
            change.SalesOrderTypeId = after.TypeId.ToOptional();
            changed = true;
        }

        if (changed) updates.Add(change);

        // A null ProductInstanceId sends an update whose ProductInstance is null, rather than
        // sending no update.
        if (after.ProductInstanceId != before.ProductInstanceId)
        {
            updates.Add(new SetSalesOrderQuoteProductInstanceModelUpdate
            {
                ProductInstance = after.ProductInstanceId is { } instanceId
                    ? new SalesProductInstanceReference
                    {
                        ProductInstanceId = instanceId,
                        ProductId = after.ProductInstanceProductId,
                        ProductVariantId = after.ProductInstanceVariantId,
                        DisplayValue = after.ProductInstanceText ?? ""
                    }
                    : null
            });
        }

        // Currency and rate are sent together whenever either one differs.
        if (after.CurrencyId != before.CurrencyId || after.ExchangeRate != before.ExchangeRate)
        {
            updates.Add(new ChangeSalesOrderQuoteCurrencyModelUpdate
            {
                Currency = new Financial.Web.ServiceClients.CurrencyInfo { CurrencyId = after.CurrencyId, Rate = after.ExchangeRate }
            });
        }

        // Field updates come after all header updates in the list.
        updates.AddRange(FieldUpdates(before, after));
        return updates;

        // Compares with string equality, so null and "" count as a change. The new value is sent
        // as it is, null included, without Clean.
        void CompareString(string? old, string? now, Action<Optional<string>> set)
        {
            if (old == now) return;
            set(new Optional<string> { Value = now });
            changed = true;
        }
    }

    /// <summary>The currencies the account offers, with the default first.</summary>
    public async Task<IReadOnlyList<QuoteCurrency>> CurrenciesAsync() => _currencies ??= await _session.CallAsync(
        async clients =>
        {
            var reply = (await clients.Resolve<ICurrencyApiServiceAsyncClient>()
                .GetCurrenciesAsync(new GetCurrenciesRequest())).UnwrapValues();
            // OrderByDescending on IsDefault puts true first, then ISO codes sort ordinally. For
            // example, default USD with EUR and DKK gives USD, DKK, EUR. The list is kept in
            // _currencies through ??=, so later calls do not call Sapera. If the call throws,
            // nothing is stored, and the next call tries again.
            return reply.Select(it => new QuoteCurrency(it.Id, it.IsoCode, it.IsDefault))
                .OrderByDescending(it => it.IsDefault).ThenBy(it => it.IsoCode, StringComparer.Ordinal).ToList();
        }, "CurrenciesAsync");

    /// <summary>
    /// Today's exchange rate for the currency: 100 for the default currency, null when Sapera has no rate
    /// for it today.
    /// </summary>
    public async Task<decimal?> ExchangeRateAsync(QuoteCurrency currency)
    {
        // The default currency gets 100 without a remote call.
        if (currency.IsDefault) return 100;
        var rate = await _session.CallAsync(async clients =>
            (await clients.Resolve<ICurrencyConvertApiServiceAsyncClient>().GetExchangeRateForDateAsync(
                new GetExchangeRateForDateRequest { Date = DateTimeOffset.Now, ForeignCurrencyId = currency.Id })
            ).UnwrapValue(), "ExchangeRateAsync");
        // A reply that is not a success gives null instead of throwing, so the caller can ask for
        // a rate by hand.
        return rate.IsSuccess() ? rate.UnwrapValue().Rate : null;
    }

    /// <summary>Products Sapera suggests instead of, or together with, a product.</summary>
    public Task<IReadOnlyList<RelatedOffer>> RelatedProductsAsync(int productId) => LoadRelatedOffersAsync(productId);

    // ---- creating and saving -----------------------------------------------------------------

    /// <summary>Creates the order and saves its fields and lines.</summary>
    public async Task<CreatedOrder> CreateAsync(OrderEdit order, int organizationalUnitId,
        ActionCodeLookup actionCodes)
    {
        // The order's own unique id, the same on every call, lets Sapera recognise a retried
        // create of the same order as a duplicate rather than a second order.
        var created = await CreateHeaderAsync(order, organizationalUnitId, order.UniqueId);
        // The order as Sapera saved it is passed as the original and the caller's edit as the
        // edited order. SaveAsync then sends what differs between them, lines included.
        await SaveAsync(created, order, organizationalUnitId, actionCodes);
        // Id is set by CreateHeaderAsync on both Success and an adopted duplicate; any other
        // outcome has already thrown.
        return new CreatedOrder(order.Id!.Value, order.Identifier);
    }

    /// <summary>
    /// Creates the order and takes its id, identifier and state into <paramref name="order"/>. The returned
    /// <see cref="OrderEdit"/> is the order as Sapera saved it.
    /// </summary>
    public async Task<OrderEdit> CreateHeaderAsync(OrderEdit order, int organizationalUnitId, Guid uniqueId)
    {
        var reply = await _session.CallAsync(async clients =>
        {
            var api = clients.Resolve<ISalesOrderApiServiceAsyncClient>();
            // HeaderUpdates gets a blank edit carrying only the type as its before, so the updates
            // describe the order's fields relative to a new order of that type.
            var command = new CreateSalesOrderCommand
            {
                SalesOrderTypeId = order.TypeId.ToOptional(),
                OrganizationalUnitId = organizationalUnitId.ToOptional(),
                UniqueId = uniqueId.ToOptional(),
                SalesOrderQuoteId = order.SalesOrderQuoteId?.ToOptional(),
                Operator = order.OperatorUserId is { } user
                    ? new OperatorDescriptor { UserId = user }.ToOptional()
                    : null,
                ModelUpdates = HeaderUpdates(new OrderEdit { TypeId = order.TypeId }, order)
            };
            return (await api.CreateSalesOrderAsync(command)).UnwrapValue();
        }, "CreateHeaderAsync");

        switch (reply.Code)
        {
            // A duplicate is taken over by its id alone. Its Identifier and state are filled in by
            // the read-back below.
            case CreateSalesOrderResultCode.FoundDuplicates when
                reply.CheckDuplicatesResult?.DuplicateEntityId is { } orderId:
                order.Id = orderId;
                break;
            // Success without a SalesOrder in the reply falls through to default and throws.
            case CreateSalesOrderResultCode.Success when reply.SalesOrder is { } saved:
                (order.Id, order.Identifier) = (saved.Id, saved.Identifier);
                break;
            default:
                // Any other code throws, including FoundDuplicates without a duplicate id.
                throw new InvalidOperationException(Texts.LF("Sapera oprettede ikke ordren: {0}", reply.Code));
        }

        // The order is read back even after Success, so identifier, state and unit reflect what Sapera
        // stored, including for an order adopted as a duplicate.
        var opened = await FetchAsync(order.Id!.Value) ??
                     throw new InvalidOperationException(Texts.L("Ordren Sapera oprettede kan ikke læses"));
        (order.Identifier, order.State, order.StateName, order.OrganizationalUnitId) =
            (opened.Identifier, opened.State, opened.StateName, opened.OrganizationalUnitId);
        // The fetched order is returned, not the caller's object. CreateAsync uses it as the
        // original to compare against.
        return opened;
    }

    /// <summary>
    /// Applies the difference between <paramref name="original"/> and <paramref name="edited"/> to
    /// Sapera: the header fields first, then the lines.
    /// </summary>
    public async Task SaveAsync(OrderEdit original, OrderEdit edited, int organizationalUnitId,
        ActionCodeLookup actionCodes, Func<Task>? progress = null)
    {
        // The order must already exist in Sapera; CreateHeaderAsync sets this Id for new orders.
        var id = edited.Id ?? throw new InvalidOperationException("The order is not saved yet");
        var updates = HeaderUpdates(original, edited);
        // With no header differences, the update call is skipped and progress is not called for
        // the header.
        if (updates.Count > 0)
        {
            var reply = await _session.CallAsync(async clients =>
            {
                var api = clients.Resolve<ISalesOrderApiServiceAsyncClient>();
                return (await api.UpdateSalesOrderAsync(new UpdateSalesOrderCommand
                {
                    EntityId = id,
                    ModelUpdates = updates
                })).UnwrapValue();
            }, "SaveAsync");
            if (reply.Code != UpdateSalesOrderResultCode.Success)
            {
                throw new InvalidOperationException(Texts.LF("Sapera gemte ikke ordren: {0}", reply.Code));
            }

            // The original is updated only after Success, because a failed update throws first and
            // leaves the original as it was.
            original.TakeHeaderFrom(edited);
            if (progress is not null) await progress();
        }

        // Lines are saved even when the header had no changes, by comparing the original's lines
        // with the edited lines.
        await SaveLinesAsync(id, original.Lines, edited.Lines, organizationalUnitId, actionCodes, edited, progress);
    }
}
