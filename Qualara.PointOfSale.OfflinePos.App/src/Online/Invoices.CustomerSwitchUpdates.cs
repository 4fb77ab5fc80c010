/*
 * Builds the list of model updates that switch a draft invoice to another customer, without
 * applying any of them. It loads the invoice with its items, the new customer's actor record, and
 * the defaults of both the old and the new customer. From these it decides whether the invoice
 * moves to the customer's default organizational unit, and whether VAT exemption, cost-price mode
 * or the sales price type changes. Those flags drive batched financial-data lookups, price
 * recalculation and a discount calculation. The result holds a customer-data update, one change
 * per affected inventory line, an invoice-level change, and optional due-date and currency
 * updates, in that order; the field note may be set when a move to another unit is refused.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Emails;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Invoices
{
    private sealed partial class CustomerSwitch
    {
        /// <summary>
        /// Service calls are awaited one after another. A missing invoice or customer throws
        /// InvalidOperationException with a localized message before any update is built.
        /// </summary>
        public async Task<List<IModelUpdateContract<InvoiceModificationContext>>> CustomerSwitchUpdates(IAppContainer clients)
        {
            // Invoice items are requested because every line-level step below iterates
            // invoice.InvoiceItems.
            var invoice = (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoiceAsync(new GetInvoiceRequest
            {
                Id = invoiceId,
                PropertiesToLoad = Optional.ToOptional(InvoiceProperties.InvoiceItems),
            })).UnwrapValue().GetValueOrDefault() ?? throw new InvalidOperationException(Texts.L("Fakturaen findes ikke længere i Sapera"));
            // Only drafts may change customer; any other state aborts before the customer is
            // fetched.
            if (invoice.State != InvoiceState.Draft)
                throw new InvalidOperationException(Texts.L("Kun en kladde kan skifte kunde"));

            // ouId starts as the invoice's current unit and may be replaced by the customer's
            // default unit below. The debtor category, financial data, price reset and due-date
            // lookups all use its final value.
            var ouId = invoice.OrganizationalUnitId;
            var customer = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsAsync(new GetActorsRequest
            {
                Ids = Optional.ToOptional<IList<int>>([customerId]),
                PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Addresses | ActorProperties.Emails,
            })).UnwrapValue().FirstOrDefault() ?? throw new InvalidOperationException(Texts.L("Kunden findes ikke længere i Sapera"));

            // The old customer's defaults are loaded only when the invoice already has a customer.
            // They are compared with the new defaults so that settings both customers share are
            // not treated as changes.
            var oldDefaults = invoice.Customer?.ActorId is { } oldId ? await load(clients, ouId, oldId) : null;
            var defaults = await load(clients, ouId, customerId);
            var defaultOu = 0;
            // Stays null unless the move is allowed; only then is OrganizationalUnitId added to
            // the invoice change.
            int? movedOu = null;
            if (defaults?.DefaultOrganizationalUnitId is { } defaultOuId)
            {
                defaultOu = defaultOuId;
                // A move is considered only when the new default differs from both the old
                // customer's default and the current unit. Example: the invoice is in unit 3, the
                // old default is 3 and the new default is 7, so access is checked; with a new
                // default of 3, nothing happens.
                if (defaultOu != oldDefaults?.DefaultOrganizationalUnitId && defaultOu != ouId)
                {
                    var allowed = await clients.Resolve<IOrganizationalUnitApiServiceAsyncClient>().GetAccessibleOrganizationalUnitsAsync(new()
                    {
                        PermissionTypeSystemName = "OrganizationalUnit.Access",
                    });
                    // If the user cannot access the default unit, the invoice stays in its unit
                    // and note carries a message for the caller.
                    if (allowed.UnwrapValue().Any(it => it.Id == defaultOu))
                    {
                        ouId = defaultOu;
                        movedOu = defaultOu;
                    }
                    else
                        note = Texts.L("Kundens standardbutik er en butik, du ikke har adgang til - fakturaen bliver i sin butik.");
                }
            }

            // The category is looked up for the final unit; a missing category means no VAT
            // exemption.
            var category = (await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>().GetActorDebtorCategoryAsync(new()
            {
                ActorId = customerId,
                OrganizationalUnitId = Optional.ToOptional(ouId),
            })).UnwrapValue().GetValueOrDefault();
            var exemptVat = category?.ExemptVat ?? false;
            // This flag drives VAT conversion of prices, refetching of financial data, and
            // IsExemptVat on both the lines and the invoice.
            var exemptChanged = exemptVat != invoice.IsExemptVat;

            // With no previous customer, oldDefaults is null, so any non-null new price type
            // counts as a change.
            var priceTypeChanged = oldDefaults?.DefaultSalesPriceTypeId != defaults?.DefaultSalesPriceTypeId;
            var useCostPrices = defaults?.UseCostPrices ?? false;
            var costPriceChanged = useCostPrices != invoice.IsCostPriceInvoice;

            var updates = new List<IModelUpdateContract<InvoiceModificationContext>>();

            // Kunden (identifikation/EAN/adresse/email/telefon)
            var values = customer.EavFields?.Select(it => it.EavFieldValue).Where(it => it?.Field is not null).ToList() ?? [];
            // Identification comes from the first number-series EAV field, if there is one.
            var identification = values.FirstOrDefault(it => it.Field is EavNumberSeriesField)?.StringValue;
            var emails = customer.Emails ?? [];
            // Preference order is an invoice email, then the primary email, then any email; null
            // when the customer has none.
            var email = emails.FirstOrDefault(it => it.Kind == EmailKind.Invoice) ?? emails.FirstOrDefault(it => it.Kind == EmailKind.Primary) ?? emails.FirstOrDefault();
            // The address chosen by addressId is used, else the customer's first address.
            var address = customer.Addresses?.FirstOrDefault(it => it.Id == addressId) ?? customer.Addresses?.FirstOrDefault();
            var organizationNumber = customer.OrganizationFieldset?.OrganizationalIdentifier;
            var organizationName = customer.OrganizationFieldset?.OrganizationName;
            // The organization name wins when non-empty; otherwise "First Last" is trimmed, so a
            // missing part leaves no stray space.
            var displayName = !string.IsNullOrEmpty(organizationName) ? organizationName : $"{customer.PersonFieldset?.FirstName} {customer.PersonFieldset?.LastName}".Trim();

            // Each Optional gets its Value assigned even when that value is null. An address
            // without AddressLine1 is sent as null, and a missing postal code becomes an empty
            // string.
            updates.Add(new SetInvoiceCustomerDataModelUpdate
            {
                CustomerDescriptor = new Optional<SalesActorDescriptor>
                {
                    Value = new()
                    {
                        ActorId = customerId,
                        FullName = displayName,
                        Identification = identification,
                        OrganizationIdentifier = organizationNumber,
                    },
                },
                FirstName = new Optional<string>{ Value = customer.PersonFieldset?.FirstName },
                LastName = new Optional<string>{ Value = customer.PersonFieldset?.LastName },
                OrganizationName = new Optional<string>{ Value = customer.OrganizationFieldset?.OrganizationName },
                OrganizationIdentifier = new Optional<string>{ Value = organizationNumber },
                Address = new Optional<AddressDescriptor>
                {
                    Value = string.IsNullOrEmpty(address?.AddressLine1)
                        ? null
                        : new()
                        {
                            AddressLine1 = address.AddressLine1,
                            AddressLine2 = address.AddressLine2,
                            PostalCode = address.PostalCode ?? "",
                            PostalDistrict = address.PostalDistrict,
                            Country = address.Country,
                        },
                },
                Email = new Optional<string>{ Value = email?.Email?.Address },
                Phone = new Optional<string>{ Value = customer.Phones?.FirstOrDefault()?.Phone?.Number },
                Ean = new Optional<string>{ Value = fieldValue(values, "EAN") },
            });

            // Only lines with a positive ProductId are inventory lines; all other lines get no
            // updates.
            var ordered = invoice.InvoiceItems?.OrderBy(it => it.Order).ToList() ?? [];
            var inventoryItems = ordered.Where(it => it.InventoryItemData?.ProductId is > 0).ToList();
            // Financial data is fetched only for the lines that resetsFinancialData selects.
            var fetchItems = inventoryItems.Where(it => resetsFinancialData(it, exemptChanged)).ToList();
            var itemFinancialData = new Dictionary<int, SalesItemFinancialData>();
            // Requests go out in chunks of 50; for example, 120 lines give three calls of 50, 50
            // and 20 keys.
            foreach (var chunk in fetchItems.Chunk(50))
            {
                var response = await clients.Resolve<ISalesItemAccountingApiServiceAsyncClient>().GetSalesItemsFinancialDataAsync(new GetSalesItemsFinancialDataRequest
                {
                    Keys = chunk.Select(it => financialDataKey(it, ouId, customerId, exemptVat)).ToList(),
                });
                // Results are paired with the chunk by position. A line whose result has no value
                // stays out of itemFinancialData and keeps its stored financial data.
                foreach (var (item, result) in chunk.Zip(response.UnwrapValue()))
                    if (result.GetValueOrDefault() is { } fd)
                        itemFinancialData[item.Id] = fd;
            }

            var prices = new Dictionary<int, decimal>();
            foreach (var it in inventoryItems)
            {
                // Freshly fetched data takes precedence over the line's stored data; with neither,
                // the VAT rate is 0.
                var fd = itemFinancialData.GetValueOrDefault(it.Id) ?? it.FinancialData;
                var vat = fd?.VatRate ?? 0m;
                decimal? newPrice = null;
                // A price reset happens only when the price type or cost mode changed and the
                // price was not set by hand. If ResetPriceAsync yields null, the VAT conversion
                // branch can still apply.
                if ((priceTypeChanged || costPriceChanged) && !it.IsPriceChangedManually
                    && await ResetPriceAsync(clients, ouId, it, useCostPrices, exemptVat, defaults?.DefaultSalesPriceTypeId, vat) is { } r)
                {
                    newPrice = r;
                }
                else if (exemptChanged && !it.HasUsedVat)
                {
                    // Example with a 25% rate: exempting turns 125 into 125 / 1.25 = 100, and
                    // removing the exemption turns 100 into 125. Lines with HasUsedVat are never
                    // converted here.
                    newPrice = exemptVat ? it.Price / (1m + vat / 100m) : it.Price * (1m + vat / 100m);
                }
                // A price is stored only if it differs after rounding to 2 decimals; for example,
                // 99.996 rounds to 100.00 and adds no entry for a line priced 100.
                if (newPrice is { } p && decimal.Round(p, 2) != it.Price)
                    prices[it.Id] = decimal.Round(p, 2);
            }

            var discounts = new Dictionary<int, DiscountCalculationLineResult>();
            // Discounts are calculated only for lines with positive quantity and no fixed price
            // group. The prices map goes into each calculation line.
            var rabatLines = inventoryItems.Where(it => it.Quantity > 0 && it.FixedPriceGroup is null).ToList();
            if (rabatLines.Count > 0)
            {
                var groups = (await clients.Resolve<IActorMembershipApiServiceAsyncClient>().GetActorGroupsMembershipsAsync(new()
                {
                    ActorId = customerId,
                })).UnwrapValue();
                // Group ids are deduplicated. The debtor category name is sent only when
                // non-empty, and the calculation date falls back to now when the invoice has no
                // date.
                var calc = (await clients.Resolve<IDiscountCalculationApiServiceAsyncClient>().GetDiscountCalculationAsync(new GetDiscountCalculationRequest
                {
                    ActorId = Optional.ToOptional(customerId),
                    ActorGroupIds = groups.Select(it => it.Group.Id).Distinct().ToList(),
                    DebtorCategorySystemName = category?.SystemName is { Length: > 0 } systemName ? Optional.ToOptional(systemName) : null,
                    CalculationDate = invoice.InvoiceDate ?? DateTimeOffset.Now,
                    CalculationLines = rabatLines.Select(it => discountLine(it, prices)).ToList(),
                })).UnwrapValue();
                // Results are matched to rabatLines by position. Lines with an Unknown
                // result keep their current discount.
                foreach (var (item, d) in rabatLines.Zip(calc.Lines ?? []))
                    if (d.AmountKind != DiscountAmountKind.Unknown)
                        discounts[item.Id] = d;
            }

            foreach (var it in inventoryItems)
            {
                var own = new ChangeInvoiceItemModelUpdate { ItemId = it.Id };
                var changedItem = false;
                if (exemptChanged)
                {
                    own.IsExemptVat = Optional.ToOptional(exemptVat);
                    changedItem = true;
                }

                if (itemFinancialData.TryGetValue(it.Id, out var fd))
                {
                    own.FinancialData = Optional.ToOptional(fd);
                    changedItem = true;
                }

                // The working line amount uses the new price if one was set, else the current
                // price.
                var price = prices.GetValueOrDefault(it.Id, it.Price);
                var lineBefore = decimal.Round(it.Quantity * price, 2);
                var lineDiscount = it.AmountBeforeDiscount - it.Amount;
                if (prices.ContainsKey(it.Id))
                {
                    // The old discount is scaled to the new gross by its share of the old gross.
                    // Example: gross 200 and amount 180 give a discount of 20; with a new gross of
                    // 100, the discount becomes 20 / 200 * 100 = 10.00. A zero old gross gives
                    // zero discount.
                    lineDiscount = it.AmountBeforeDiscount != 0m ? decimal.Round(lineDiscount / it.AmountBeforeDiscount * lineBefore, 2) : 0m;
                    own.Price = Optional.ToOptional(price);
                    changedItem = true;
                }
                if (discounts.TryGetValue(it.Id, out var d))
                {
                    own.CalculatedDiscount = Optional.ToOptional(new SaleItemCalculatedDiscountModel
                    {
                        CalculatedDiscount = new SalesItemCalculatedDiscount { Kind = d.AmountKind, AmountAfterCalculation = d.CalculatedAmount },
                        Discounts = d.AppliedDiscounts.Select(it => new SalesItemDiscountReferenceModel { DiscountId = it.DiscountId }).ToList(),
                        ExcludedAutomaticDiscounts = (d.ExcludedAutomaticDiscountIds ?? []).Select(it => new SalesItemDiscountReferenceModel { DiscountId = it }).ToList(),
                        IncludedManualDiscounts = (d.IncludedManualDiscountIds ?? []).Select(it => new SalesItemDiscountReferenceModel { DiscountId = it }).ToList(),
                    });
                    changedItem = true;
                    // Despite its name, this holds the line's net amount after the carried-over
                    // discount.
                    var changedLineDiscount = lineBefore - lineDiscount;
                    var changedLinePrice = it.CalculatedDiscount?.AmountAfterCalculation;
                    var matchesAmount = changedLinePrice == it.Amount;
                    var matchesCalculated = !matchesAmount && changedLinePrice == d.CalculatedAmount;
                    // The calculated amount replaces the carried discount only for a nonzero
                    // quantity whose calculated net differs from the current net. The previous
                    // calculated amount must also not already equal the new one, unless it
                    // equalled the line amount. Finally, the new net must be lower, or the line
                    // must have followed its calculation. Example: gross 100 with discount 10
                    // gives a net of 90; a calculated 85 is lower, so the discount becomes 15.
                    if (it.Quantity != 0m && d.CalculatedAmount != changedLineDiscount && !matchesCalculated
                        && (d.CalculatedAmount < changedLineDiscount || matchesAmount))
                    {
                        lineDiscount = lineBefore - d.CalculatedAmount;
                    }
                }
                // ManualDiscountAmount is sent when the discount moved or the price was replaced.
                if (lineDiscount != it.AmountBeforeDiscount - it.Amount || prices.ContainsKey(it.Id))
                {
                    own.ManualDiscountAmount = Optional.ToOptional(lineDiscount);
                    changedItem = true;
                }
                // Lines with no change produce no update.
                if (changedItem)
                    updates.Add(own);
            }

            // The contact person and requestor are always cleared when the customer changes.
            var invoiceChange = new ChangeInvoiceModelUpdate
            {
                ContactPerson = new Optional<ContactPerson> { Value = null },
                Requestor = new Optional<ContactPerson> { Value = null },
            };
            if (exemptChanged)
                invoiceChange.IsExemptVat = Optional.ToOptional(exemptVat);
            if (movedOu is { } newOu)
                invoiceChange.OrganizationalUnitId = Optional.ToOptional(newOu);
            // This is the same comparison as costPriceChanged, so the invoice flag follows the new
            // customer's cost-price setting.
            if ((defaults?.UseCostPrices ?? false) != invoice.IsCostPriceInvoice)
            {
                invoiceChange.IsCostPriceInvoice = Optional.ToOptional(defaults?.UseCostPrices ?? false);
            }
            // A reference number is set only when Blank returns non-null, while the requisition
            // number is always assigned, possibly as null.
            var reference = Blank(customer.CustomerFieldset?.CustomerReferenceNumber);
            if (reference is not null)
                invoiceChange.CustomerReferenceNumber = new Optional<string> { Value = reference };
            invoiceChange.RequisitionNumber = new Optional<string> { Value = Blank(fieldValue(values, "RequisitionNumber")) };

            if (defaults?.PaymentTerm is { } term)
            {
                invoiceChange.PaymentTerm = Optional.ToOptional(new PaymentTermInfo
                {
                    Identifier = term.Identifier,
                    PaymentDueDays = term.PaymentDueDays,
                    IsRunningMonth = term.IsRunningMonth,
                });
                // A payment term taken from the defaults also clears the manual-change flag.
                invoiceChange.IsPaymentTermChangedManually = Optional.ToOptional(false);
            }
            updates.Add(invoiceChange);

            // The due date is requested only when a new payment term and an invoice date both
            // exist, using the final unit and the term just placed on invoiceChange.
            if (defaults?.PaymentTerm is not null && invoice.InvoiceDate is { } invoiceDate)
            {
                var response = await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetDefaultInvoicePaymentDueDateAsync(new()
                {
                    OrganizationalUnitId = ouId,
                    InvoiceDate = invoiceDate,
                    PaymentTerm = invoiceChange.PaymentTerm,
                });
                updates.Add(new SetInvoicePaymentDueDateModelUpdate
                {
                    PaymentDueDate = response.UnwrapValue(),
                    IsPaymentDueDateChangedManually = false,
                });
            }

            var newCurrencyId = defaults?.CurrencyId;
            // Currency changes only when the defaults name a different currency and RateTodayAsync
            // returns a rate; otherwise the invoice keeps its currency.
            if (newCurrencyId is { } cid && cid != invoice.Currency?.CurrencyId
                && await RateTodayAsync(clients, cid) is { } rateToday)
            {
                updates.Add(new ChangeInvoiceCurrencyModelUpdate
                {
                    Currency = new CurrencyInfo { CurrencyId = cid, Rate = rateToday },
                });
            }

            // The list always starts with the customer-data update and always contains the
            // invoice-level change.
            return updates;
        }
    }
}
