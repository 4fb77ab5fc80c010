/*
 * Online-mode invoice operations that read and change invoices directly through the Sapera service
 * clients, with each remote step run inside registerAccess.Session.CallAsync under a label that
 * names the operation. Static helpers turn invoice states into list options, a tone string, a
 * booking check and header-field access flags. The customer queries turn actors, their relations
 * and their addresses into contact and address options. ChangeCustomerAsync and AddLineAsync first
 * build their model updates in one session call and then apply them in a separate step.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
///     Fakturaer i fanen <c>Online</c>. De læses og ændres direkte i Sapera.
/// </summary>
public sealed partial class Invoices
{
    /// <summary>
    /// Every remote call goes through this object's Session; only the constructor assigns it.
    /// </summary>
    private RegisterAccess registerAccess;

    public Invoices(RegisterAccess access) => registerAccess = access;

    public const int MaxListed = 300;

    private const int PageSize = 100;

    /// <summary>
    /// Each StateNames entry becomes an option with the numeric state value and a localized label;
    /// the list is rebuilt on every read.
    /// </summary>
    public static IReadOnlyList<StateOption> States
        => StateNames
            .Select(it => new StateOption((int)it.Key, Texts.L(it.Value)))
            .ToList();

    /// <summary>
    /// Every state in StateNames except Discarded, as integers, rebuilt on every read.
    /// </summary>
    public static IReadOnlyList<int> DefaultStates => StateNames.Keys
        .Where(it => it != InvoiceState.Discarded)
        .Select(it => (int)it)
        .ToList();

    /// <summary>
    /// Booked maps to "ok", PaymentInProgress to "info", Discarded and BookingFailed to "danger",
    /// and any other state to "neutral".
    /// </summary>
    public static string Tone(InvoiceState state) => state switch
    {
        InvoiceState.Booked => "ok",
        InvoiceState.PaymentInProgress => "info",
        InvoiceState.Discarded or InvoiceState.BookingFailed => "danger",
        _ => "neutral"
    };

    /// <summary>
    ///     Bogføring er kun mulig for en kladde og for en faktura i tilstanden <c>BookingFailed</c>.
    /// </summary>
    public static bool CanBook(InvoiceState state)
        => state is InvoiceState.Draft or InvoiceState.BookingFailed;

    /// <summary>Hvad der må sendes til Sapera ved et skridt i arbejdsrummet ; se adfærdsmatricen.</summary>
    public static InvoiceHeaderAccess HeaderAccess(InvoiceState state, bool changeBooked) => state switch
    {
        InvoiceState.Draft => new InvoiceHeaderAccess(true, true, true),
        InvoiceState.Booked or InvoiceState.PaymentInProgress or
            InvoiceState.BookingFailed => new InvoiceHeaderAccess(false, changeBooked, true),
        _ => new InvoiceHeaderAccess(false, false, false)
    };

    /// <summary>Faktura, linjer og den gyldige bogføringstilstand.</summary>
    public Task<InvoiceDetail> DetailAsync(int invoiceId)
        => registerAccess.Session.CallAsync(clients => InvoiceDetails.LoadAsync(clients, invoiceId), "DetailAsync");

    /// <summary>
    ///     Sætter fakturaen tilbage til kladde. Sapera afviser det, hvis tilstanden ikke tillader det.
    /// </summary>
    public Task MoveToDraftAsync(int invoiceId) => registerAccess.Session.CallAsync(async clients
        => (await clients.Resolve<IInvoiceApiServiceAsyncClient>().MoveInvoiceToDraftAsync(
                new MoveInvoiceToDraftCommand { InvoiceId = invoiceId }))
            .UnwrapValue(), "MoveToDraftAsync");

    /// <summary>
    ///     Gemmer ændrede overskriftsfelter atomisk hos Sapera.
    /// </summary>
    public Task SaveHeaderAsync(int invoiceId, InvoiceHeader before, InvoiceHeader after, bool booked = false)
        => SaveHeaderAsync(before, after, invoiceId, booked);

    /// <summary>
    /// Uses two actor lookups: the customer's relations first, then the field sets of the related
    /// actors.
    /// </summary>
    public async Task<IReadOnlyList<InvoiceContact>> ContactPersonsAsync(int customerId)
        => await registerAccess.Session.CallAsync<IReadOnlyList<InvoiceContact>>(async clients =>
        {
            // Loads only the Relations property for the single id; FirstOrDefault yields null when
            // Sapera returns no actor.
            var customer = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsAsync(new GetActorsRequest
            {
                Ids = new List<int> { customerId }.ToOptional<IList<int>>(),
                PropertiesToLoad = ActorProperties.Relations
            })).UnwrapValue().FirstOrDefault();
            // Missing contacts and contacts without a full name are left out. A customer that does
            // not exist gives an empty list.
            // The contacts are the customer's "Kontaktpersoner" relations; their names are read
            // from the related actors.
            var contactIds = (customer?.Relations ?? new List<ActorRelation>())
                .Where(it => it.RelationType?.SystemName == "Kontaktpersoner" && it.RightActorId != customerId)
                .Select(it => it.RightActorId).Distinct().ToList();
            // When no relation qualifies, the second request is skipped and an empty actor list is
            // used instead.
            var contacts = contactIds.Count == 0 ? new List<Actor>() : (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsAsync(new GetActorsRequest
            {
                Ids = contactIds.ToOptional<IList<int>>(),
                PropertiesToLoad = ActorProperties.FieldSet
            })).UnwrapValue().ToList();
            // The organization name wins when it is non-empty; otherwise first and last name are
            // joined and trimmed. Contact then turns an empty result into null, and those nulls
            // are filtered out before the cast.
            return contacts.Select(it => Contact(new ContactPerson
                {
                    ActorId = it.Id,
                    FullName = it.OrganizationFieldset?.OrganizationName is { Length: > 0 } name ? name : $"{it.PersonFieldset?.FirstName} {it.PersonFieldset?.LastName}".Trim()
                }))
                .Where(it => it is not null).Cast<InvoiceContact>().ToList();
        }, "ContactPersonsAsync");

    /// <summary>Betaleren og navnet på dens salgsprisprofil ; null, når aktøren ikke er kunde.</summary>
    private static async Task<(CustomerDescriptor? Customer, string? PriceTypeName)> PayerAsync(IAppContainer clients, int payerId)
    {
        // Loads FieldSet and Roles for the payer; actor is null when the id is unknown.
        var actor = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsAsync(new GetActorsRequest
        {
            Ids = new List<int> { payerId }.ToOptional<IList<int>>(),
            PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Roles
        })).UnwrapValue().FirstOrDefault();
        // An actor counts as a customer only when it has a CustomerFieldset. A null organization
        // name falls back to ActorText, but an empty organization name is kept as it is.
        var customer = actor?.CustomerFieldset is null ? null : new CustomerDescriptor
        {
            ActorId = actor.Id,
            OrganizationIdentifier = actor.OrganizationFieldset?.OrganizationalIdentifier,
            FullName = actor.OrganizationFieldset?.OrganizationName ?? actor.ActorText
        };
        // Kundens standardsalgspristype er kundens prisprofil. Navnet slås også op, så kassen kan vise den uden ID.
        var priceTypeId = customer is null ? null : (await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>().GetActorDebtorPreferencesAsync(
            new GetActorDebtorPreferencesRequest { ActorId = payerId })).UnwrapValue().GetValueOrDefault()?.DefaultSalesPriceTypeId;
        // Stays null when the actor is not a customer or has no default sales price type.
        string? priceTypeName = null;
        if (priceTypeId is { } id)
        {
            // Takes the DisplayName of the first price type returned for that id; a missing price
            // type also leaves the name null.
            priceTypeName = (await clients.Resolve<ISalesPriceTypeApiServiceAsyncClient>().GetSalesPriceTypesAsync(
                new GetSalesPriceTypesRequest { Ids = new[] { id }.ToOptional<IList<int>>() })).UnwrapValue()
                .FirstOrDefault()?.DisplayName;
        }
        // A non-customer gives (null, null); a customer without a default price type gives
        // (customer, null).
        return (customer, priceTypeName);
    }

    /// <summary>
    /// A null person or an empty full name gives null, which lets callers drop unusable contacts.
    /// </summary>
    private static InvoiceContact? Contact(ContactPerson? person)
        => person is null || string.IsNullOrEmpty(person.FullName) ? null : new InvoiceContact(person.ActorId, person.FullName);

    /// <summary>
    /// Reverse of Contact: the contact's Name becomes FullName, and null stays null.
    /// </summary>
    private static ContactPerson? ToContactPerson(InvoiceContact? contact)
        => contact is null ? null : new ContactPerson { ActorId = contact.ActorId, FullName = contact.Name };

    /// <summary>
    ///     Kundens adresser til fakturavalget ; hver adresse vises med type, linjer, postnummer og by.
    /// </summary>
    public async Task<IReadOnlyList<CustomerAddressOption>> CustomerAddressesAsync(int customerId)
        => await registerAccess.Session.CallAsync<IReadOnlyList<CustomerAddressOption>>(async clients =>
        {
            // Loads only the Addresses property; an unknown customer leads to an empty option
            // list.
            var customer = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsAsync(new GetActorsRequest
            {
                Ids = new List<int> { customerId }.ToOptional<IList<int>>(),
                PropertiesToLoad = ActorProperties.Addresses
            })).UnwrapValue().FirstOrDefault();
            return (customer?.Addresses ?? new List<Qualara.Core.Contract.Api.Addresses.Address>())
                .Where(it => !string.IsNullOrWhiteSpace(it.AddressLine1))
                .Select(it => new CustomerAddressOption(
                    it.Id,
                    string.Join(", ", new[] { it.AddressType?.DisplayName, it.AddressLine1, it.AddressLine2, $"{it.PostalCode} {it.PostalDistrict}".Trim() }
                        .Where(part => !string.IsNullOrWhiteSpace(part)))))
                .ToList();
        }, "CustomerAddressesAsync");

    /// <summary>
    ///     Skifter fakturaens debitor og returnerer en eventuel besked til brugeren.
    /// </summary>
    public async Task<string?> ChangeCustomerAsync(int invoiceId, int customerId, int? addressId = null)
    {
        // The switch object builds the updates and afterwards holds the message that is returned
        // to the caller.
        var change = new CustomerSwitch(invoiceId, customerId, addressId);
        // The updates are computed in their own session call before any change is sent.
        var updates = await registerAccess.Session.CallAsync(clients => change.CustomerSwitchUpdates(clients), "ChangeCustomerAsync");
        // Sends all computed updates in one UpdateInvoiceCommand.
        var result = await registerAccess.Session.CallAsync(async clients
            => (await clients.Resolve<IInvoiceApiServiceAsyncClient>().UpdateInvoiceAsync(new UpdateInvoiceCommand { EntityId = invoiceId, ModelUpdates = updates }))
                .UnwrapValue(), "ChangeCustomerAsync");
        // Any result code other than Success throws a localized message that includes the code, so
        // no note is returned.
        if (result.Code != UpdateInvoiceResultCode.Success)
        {
            throw new InvalidOperationException(Texts.LF("Sapera gemte ikke fakturaen: {0}", result.Code));
        }

        // May be null when the switch produced no message.
        return change.note;
    }

    /// <summary>
    ///     Ny linje med listepris og Saperas beregnede rabat ; på en momsfri faktura omregnes prisen
    ///     til eksklusiv moms efter momssatsen.
    /// </summary>
    public async Task AddLineAsync(int invoiceId, int productId, int? variantId, string name)
    {
        // All lookups run in one session call, and their result is a single create-line update;
        // the invoice is changed only afterwards, by UpdateLinesAsync.
        var create = await registerAccess.Session.CallAsync(async clients =>
        {
            // Items are loaded so the new line's Order can follow the existing lines. A missing
            // invoice throws before anything else is read.
            var invoice = (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoiceAsync(new GetInvoiceRequest
            {
                Id = invoiceId,
                PropertiesToLoad = InvoiceProperties.InvoiceItems.ToOptional()
            })).UnwrapValue().GetValueOrDefault() ?? throw new InvalidOperationException(Texts.L("Fakturaen findes ikke længere i Sapera"));
            // Any state other than Draft is refused before products, prices or discounts are
            // looked up.
            if (invoice.State != InvoiceState.Draft)
            {
                throw new InvalidOperationException(Texts.L("Kun en kladde kan få nye linjer"));
            }

            var ouId = invoice.OrganizationalUnitId;
            // Null when the invoice has no customer. Then no preferences and no discount are
            // fetched, and the account key carries no customer.
            var customerId = invoice.Customer?.ActorId;
            // Debtor preferences are scoped to the invoice's organizational unit, unlike the payer
            // lookup, which passes only the actor id.
            var preferences = customerId is { } payerId
                ? (await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>().GetActorDebtorPreferencesAsync(
                    new GetActorDebtorPreferencesRequest { ActorId = payerId, OrganizationalUnitId = ouId.ToOptional() })).UnwrapValue().GetValueOrDefault()
                : null;
            var info = (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductInfoAsync(
                new GetProductInfoRequest { Id = productId })).UnwrapValue().GetValueOrDefault()
                ?? throw new InvalidOperationException(Texts.L("Produktet findes ikke længere i Sapera"));
            // Asks for accounts for one key: the invoice's unit, customer and VAT exemption, with
            // the item marked as not used, not forced as new and not an instance purchase. An
            // empty answer throws.
            var ids = (await clients.Resolve<ISalesItemAccountingApiServiceAsyncClient>().GetSalesItemsFinancialDataAsync(
                new GetSalesItemsFinancialDataRequest
                {
                    Keys = new[]
                    {
                        new SalesItemFinancialDataKey
                        {
                            ProductId = productId,
                            OrganizationalUnitId = ouId,
                            CustomerActorId = customerId,
                            IsExemptVat = invoice.IsExemptVat,
                            IsUsed = false,
                            ForceSaleAsNew = false,
                            IsProductInstancePurchase = false
                        }
                    }
                })).UnwrapValue().FirstOrDefault()?.GetValueOrDefault()
                ?? throw new InvalidOperationException(Texts.L("Sapera fandt ingen konti til produktet"));
            var financial = ids;

            // List price under the customer's default sales price type; when no price is found,
            // the line is priced at zero.
            var list = await ListPriceAsync(clients, ouId, preferences?.DefaultSalesPriceTypeId, productId, variantId)
                       ?? decimal.Zero;
            // On a VAT-exempt invoice the VAT is taken out, using PageSize (100) as the percent
            // divisor. For example, list 125 with VatRate 25 gives 125 / 1.25 = 100.00. A missing
            // rate counts as 0, and the result is always rounded to two decimals.
            var price = decimal.Round(invoice.IsExemptVat ? list / (decimal.One + financial.VatRate.GetValueOrDefault() / (decimal)PageSize) : list, 2);

            // Sapera beregner den rabat, der gælder for kunden.
            Optional<SaleItemCalculatedDiscountModel> calculatedDiscount = null;
            // Without a customer, the discount stays 0 and calculatedDiscount stays null.
            var discount = decimal.Zero;
            if (customerId is { } actorId)
            {
                // The debtor category is scoped to the invoice's unit; its system name is sent
                // only when it is non-empty.
                var category = (await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>().GetActorDebtorCategoryAsync(
                    new GetActorDebtorCategoryRequest { ActorId = actorId, OrganizationalUnitId = ouId.ToOptional() })).UnwrapValue().GetValueOrDefault();
                // The customer's group ids are deduplicated before the discount request.
                var memberships = (await clients.Resolve<IActorMembershipApiServiceAsyncClient>()
                    .GetActorGroupsMembershipsAsync(new GetActorGroupsMembershipsRequest { ActorId = actorId })).UnwrapValue();
                // Asks for the discount on a single line: quantity 1 at the computed price, on the
                // invoice date or now when the invoice has none. Only the first returned line is
                // used.
                var result = (await clients.Resolve<IDiscountCalculationApiServiceAsyncClient>().GetDiscountCalculationAsync(
                    new GetDiscountCalculationRequest
                    {
                        ActorId = actorId.ToOptional(),
                        ActorGroupIds = memberships.Select(it => it.Group.Id).Distinct().ToList(),
                        DebtorCategorySystemName = !string.IsNullOrEmpty(category?.SystemName) ? category.SystemName.ToOptional() : null,
                        CalculationDate = invoice.InvoiceDate ?? DateTimeOffset.Now,
                        CalculationLines = new[]
                        {
                            new DiscountCalculationLine
                            {
                                DiscountProductInfo = new DiscountProductInfo { ProductId = productId, VariantId = variantId },
                                Amount = price,
                                Quantity = decimal.One,
                                ExcludedAutomaticDiscountIds = Array.Empty<int>(),
                                IncludedManualDiscountIds = Array.Empty<int>()
                            }
                        }
                    })).UnwrapValue().Lines?.FirstOrDefault();
                // A null result or NoDiscountsFound leaves the line without a calculated discount.
                if (result is { AmountKind: not DiscountAmountKind.NoDiscountsFound })
                {
                    // Copies Sapera's result onto the line: the kind, the resulting amount and the
                    // applied, excluded and included discount ids. Null id lists become empty
                    // lists.
                    calculatedDiscount = new SaleItemCalculatedDiscountModel
                    {
                        CalculatedDiscount = new SalesItemCalculatedDiscount
                        {
                            Kind = result.AmountKind,
                            AmountAfterCalculation = result.CalculatedAmount
                        },
                        Discounts = result.AppliedDiscounts.Select(it => new SalesItemDiscountReferenceModel { DiscountId = it.DiscountId }).ToList(),
                        ExcludedAutomaticDiscounts = (result.ExcludedAutomaticDiscountIds ?? new List<int>()).Select(it
                            => new SalesItemDiscountReferenceModel { DiscountId = it }).ToList(),
                        IncludedManualDiscounts = (result.IncludedManualDiscountIds ?? new List<int>()).Select(it
                            => new SalesItemDiscountReferenceModel { DiscountId = it }).ToList()
                    }.ToOptional();
                    // Only a result below the price becomes a manual discount. For example, price
                    // 100 and a calculated 90 give a discount of 10, while a calculated 110 leaves
                    // it at 0.
                    if (result.CalculatedAmount < price)
                    {
                        discount = price - result.CalculatedAmount;
                    }
                }
            }

            // Order is the highest existing order plus 1. With no lines, DefaultIfEmpty supplies
            // 0, so the first line gets order 1.
            return new CreateInvoiceItemModelUpdate
            {
                Order = (invoice.InvoiceItems ?? new List<InvoiceItem>()).Select(it => it.Order).DefaultIfEmpty().Max() + 1,
                Quantity = decimal.One,
                Price = price,
                ManualDiscountAmount = discount,
                CalculatedDiscount = calculatedDiscount,
                IsExemptVat = invoice.IsExemptVat.ToOptional(),
                FinancialData = financial,
                InventoryItemData = new SalesItemInventoryData
                {
                    ProductId = productId,
                    VariantId = variantId,
                    ProductIdentifier = info.ProductIdentifier,
                    ProductKind = info.Type,
                    DisplayName = name
                }
            };
        }, "AddLineAsync");
        // Second step: applies the prepared update to the invoice's lines.
        await UpdateLinesAsync(invoiceId, create);
    }

    /// <summary>Linjeændringer, der prisfastsætter fakturaens linjer, når kostpriser bruges.</summary>
    private async Task<IReadOnlyList<IModelUpdateContract<InvoiceModificationContext>>> CostPriceLinesAsync(int invoiceId, bool useCostPrices)
        => await registerAccess.Session.CallAsync(clients => resetPrices(clients, invoiceId, useCostPrices), "CostPriceLinesAsync");

    /// <summary>Listepris for en eksisterende linje ; null når linjen ikke kan prises.</summary>
    private static Task<decimal?> ResetPriceAsync(IAppContainer clients, int ouId, InvoiceItem item, bool useCostPrices,
        bool exemptVat, int? priceTypeId, decimal vatRate)
        => UnitPriceForItemAsync(clients, item, ouId, priceTypeId, useCostPrices, exemptVat, vatRate);

    /// <summary>
    /// Forwards to ResolveSalesItemPriceAsync, which gives null when no price applies.
    /// </summary>
    private static Task<decimal?> ListPriceAsync(IAppContainer clients, int ouId, int? priceTypeId, int productId, int? variantId)
        => ResolveSalesItemPriceAsync(clients, ouId, priceTypeId, productId, variantId);
}
