/*
 * Works out which invoice header fields differ between two snapshots, gathers them into model
 * updates and sends them in one update command, and prices invoice items at list or cost price.
 * SaveHeaderAsync puts the plain header fields into a single ChangeInvoiceModelUpdate and adds
 * separate updates for contact data, due date, currency and repriced lines. It calls the service
 * only if at least one update was collected. Payer lookups, the exchange rate lookup and the final
 * save all go through registerAccess.Session.CallAsync. UnitPriceForItemAsync is a static helper
 * that fetches a cost or list price and adjusts it for VAT.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Invoices
{
    /// <summary>
    /// before is the earlier header state and after the edited one, and booked chooses the kind of
    /// contact update. The method throws InvalidOperationException if there is no exchange rate for
    /// today or the save result is not Success.
    /// </summary>
    private async Task SaveHeaderAsync(InvoiceHeader before, InvoiceHeader after, int invoiceId, bool booked)
    {
        var updates = new List<IModelUpdateContract<InvoiceModificationContext>>();
        var invoiceUpdate = new ChangeInvoiceModelUpdate();
        // Set once any field of invoiceUpdate is assigned, so a header update with nothing in it
        // is never added.
        var hasInvoiceUpdate = false;

        if (after.InvoiceDate != before.InvoiceDate)
        {
            // Each field is assigned only when it differs, so unchanged fields stay unset on the
            // update.
            invoiceUpdate.InvoiceDate = new Optional<DateTimeOffset?> { Value = after.InvoiceDate };
            hasInvoiceUpdate = true;
        }

        if (after.CustomerReference != before.CustomerReference)
        {
            invoiceUpdate.CustomerReferenceNumber = new Optional<string?> { Value = after.CustomerReference };
            hasInvoiceUpdate = true;
        }

        if (after.RequisitionNumber != before.RequisitionNumber)
        {
            invoiceUpdate.RequisitionNumber = new Optional<string?> { Value = after.RequisitionNumber };
            hasInvoiceUpdate = true;
        }

        if (after.PublicNote != before.PublicNote)
        {
            invoiceUpdate.PublicNoteSource = new Optional<string?> { Value = after.PublicNote };
            hasInvoiceUpdate = true;
        }

        if (after.InternalNote != before.InternalNote)
        {
            invoiceUpdate.InternalNoteSource = new Optional<string?> { Value = after.InternalNote };
            hasInvoiceUpdate = true;
        }

        if (after.IsExemptVat != before.IsExemptVat)
        {
            invoiceUpdate.IsExemptVat = after.IsExemptVat.ToOptional();
            hasInvoiceUpdate = true;
        }

        if (after.IsCostPriceInvoice != before.IsCostPriceInvoice)
        {
            invoiceUpdate.IsCostPriceInvoice = after.IsCostPriceInvoice.ToOptional();
            hasInvoiceUpdate = true;
        }

        if (after.Subject != before.Subject)
        {
            invoiceUpdate.Subject = new Optional<string?> { Value = after.Subject };
            hasInvoiceUpdate = true;
        }

        if (after.ContactPerson != before.ContactPerson)
        {
            invoiceUpdate.ContactPerson = new Optional<ContactPerson?> { Value = ToContactPerson(after.ContactPerson) };
            hasInvoiceUpdate = true;
        }

        if (after.Requestor != before.Requestor)
        {
            invoiceUpdate.Requestor = new Optional<ContactPerson?> { Value = ToContactPerson(after.Requestor) };
            hasInvoiceUpdate = true;
        }

        string? resolvedPayerEmail = null;
        // Payers are compared only by ActorId, so a payer with the same id but other details does
        // not count as a change.
        if (after.OtherPayer?.ActorId != before.OtherPayer?.ActorId)
        {
            CustomerDescriptor? payerUpdate = null;
            // When the payer is cleared there is no id, so payerUpdate stays null and OtherPayer
            // is sent holding null. LoadPayerAsync also returns an email, which is used further
            // down.
            if (after.OtherPayer?.ActorId is int payerId)
            {
                (payerUpdate, resolvedPayerEmail) = await registerAccess.Session.CallAsync(clients => LoadPayerAsync(clients, payerId));
            }

            invoiceUpdate.OtherPayer = new Optional<CustomerDescriptor?> { Value = payerUpdate };
            hasInvoiceUpdate = true;
        }

        // A term that is cleared, or whose identifier matches none of the known terms, is left
        // out without any error, so the server keeps its current term.
        if (after.PaymentTerm != before.PaymentTerm && after.PaymentTerm is not null)
        {
            // The term list is fetched again on every save, and the match is made on Identifier.
            var paymentTerm = (await PaymentTermsAsync()).FirstOrDefault(x => x.Identifier == after.PaymentTerm);
            if (paymentTerm is not null)
            {
                invoiceUpdate.PaymentTerm = new PaymentTermInfo
                {
                    Identifier = paymentTerm.Identifier,
                    PaymentDueDays = paymentTerm.Days,
                    IsRunningMonth = paymentTerm.IsRunningMonth,
                }.ToOptional();
                // A term picked here is flagged as a manual change.
                invoiceUpdate.IsPaymentTermChangedManually = true.ToOptional();
                hasInvoiceUpdate = true;
            }
        }

        if (hasInvoiceUpdate)
        {
            updates.Add(invoiceUpdate);
        }

        // The payer's email only replaces the email when the user did not edit it. For example,
        // with before.Email "a", after.Email "a" and payer email "b", after.Email becomes "b" and
        // is sent below. If the payer email equals before.Email, nothing changes.
        if (after.Email == before.Email && resolvedPayerEmail is not null && resolvedPayerEmail != before.Email)
        {
            after = after with { Email = resolvedPayerEmail };
        }

        // Booked invoices take SetInvoiceContactInformationUpdate and unbooked ones take
        // SetInvoiceCustomerDataModelUpdate. In either case a member that did not change is left
        // null.
        if ((after.Email != before.Email || after.Phone != before.Phone) && booked)
        {
            updates.Add(new SetInvoiceContactInformationUpdate
            {
                Email = after.Email != before.Email ? new Optional<string?> { Value = after.Email } : null,
                Phone = after.Phone != before.Phone ? new Optional<string?> { Value = after.Phone } : null,
            });
        }
        else if (after.Email != before.Email || after.Phone != before.Phone)
        {
            updates.Add(new SetInvoiceCustomerDataModelUpdate
            {
                Email = after.Email != before.Email ? new Optional<string?> { Value = after.Email } : null,
                Phone = after.Phone != before.Phone ? new Optional<string> { Value = after.Phone } : null,
            });
        }

        if (after.DueDate != before.DueDate)
        {
            // The due date counts as set by hand only when a date exists and it was not derived
            // from the payment term, so clearing the date sends false.
            updates.Add(new SetInvoicePaymentDueDateModelUpdate
            {
                PaymentDueDate = after.DueDate,
                IsPaymentDueDateChangedManually = after.DueDate.HasValue && !after.DueDateFromTerm,
            });
        }

        // If the currency is cleared to null, no currency update is sent.
        if (after.CurrencyId is int currencyId && currencyId != before.CurrencyId)
        {
            // A missing rate for today throws before anything reaches the server, because updates
            // are only sent at the end.
            var rate = await registerAccess.Session.CallAsync(clients => RateTodayAsync(clients, currencyId));
            if (rate is null)
            {
                throw new InvalidOperationException(Texts.L("Sapera har ingen kurs for valutaen i dag"));
            }

            updates.Add(new ChangeInvoiceCurrencyModelUpdate
            {
                Currency = new Qualara.Financial.Web.ServiceClients.CurrencyInfo { CurrencyId = currencyId, Rate = rate.Value },
            });
        }

        // Cost price mode change requires re-resolving all item prices.
        if (after.IsCostPriceInvoice != before.IsCostPriceInvoice)
        {
            // Line updates go last in the list, after the header, contact, due date and currency
            // updates.
            updates.AddRange(await CostPriceLinesAsync(invoiceId, after.IsCostPriceInvoice));
        }

        if (updates.Count > 0)
        {
            // Every collected update goes out in one UpdateInvoiceCommand for invoiceId.
            var response = await registerAccess.Session.CallAsync(async clients => (await clients.Resolve<IInvoiceApiServiceAsyncClient>().UpdateInvoiceAsync(new UpdateInvoiceCommand { EntityId = invoiceId, ModelUpdates = updates })).UnwrapValue());
            if (response.Code != UpdateInvoiceResultCode.Success)
            {
                // Any result code other than Success aborts with that code in the message.
                throw new InvalidOperationException(Texts.LF("Sapera gemte ikke fakturaen: {0}", response.Code));
            }
        }
    }

    /// <summary>
    /// Returns null when no price is found, or when a list price is asked for an item that has an
    /// instance.
    /// </summary>
    private static async Task<decimal?> UnitPriceForItemAsync(IAppContainer clients, InvoiceItem item, int ouId, int? priceTypeId, bool useCostPrices, bool exemptVat, decimal vatRate)
    {
        var inventoryItem = item.InventoryItemData;
        decimal? price;
        if (useCostPrices)
        {
            if (inventoryItem.InstanceId is int instanceId)
            {
                // An instance uses its own cost price for the organization unit ouId.
                var instance = (await clients.Resolve<IProductInstanceApiServiceAsyncClient>().GetProductInstanceInfoAsync(new GetProductInstanceInfoRequest { Id = instanceId, OrganizationUnitId = ouId.ToOptional() })).UnwrapValue().GetValueOrDefault();
                price = instance?.CostPrice;
            }
            else
            {
                var variant = inventoryItem.VariantId is int variantId
                    ? (await clients.Resolve<IProductVariantApiServiceAsyncClient>().GetProductVariantInfoAsync(new GetProductVariantInfoRequest { Id = variantId })).UnwrapValue().GetValueOrDefault()
                    : null;
                // The variant's actual cost price is tried first, then the product's; with no
                // VariantId only the product is asked.
                price = variant?.ActualCostPrice
                    ?? (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductInfoAsync(new GetProductInfoRequest { Id = inventoryItem.ProductId })).UnwrapValue().GetValueOrDefault()?.ActualCostPrice;
            }
        }
        else if (inventoryItem.InstanceId is null)
        {
            price = await ListPriceAsync(clients, ouId, priceTypeId, inventoryItem.ProductId, inventoryItem.VariantId);
        }
        else
        {
            return null;
        }

        if (price is null)
        {
            return null;
        }

        var value = price.Value;
        // For items where HasUsedVat is false, VAT is removed from list prices on exempt invoices
        // and added to cost prices on non-exempt ones. With vatRate 25, a list price of 125 on an
        // exempt invoice becomes 125 / 1.25 = 100, and a cost price of 100 on a non-exempt invoice
        // becomes 125.
        if (!item.HasUsedVat && exemptVat && !useCostPrices)
        {
            value /= decimal.One + vatRate / 100m;
        }
        else if (!item.HasUsedVat && !exemptVat && useCostPrices)
        {
            value *= decimal.One + vatRate / 100m;
        }

        // Rounded to two decimals with midpoints away from zero, so 10.005 becomes 10.01 and
        // -10.005 becomes -10.01.
        return Math.Round(value, 2, MidpointRounding.AwayFromZero);
    }
}
