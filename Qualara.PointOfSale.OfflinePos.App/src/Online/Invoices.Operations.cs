namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.PointOfSale.OfflinePos.Store.Localization;

using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using static Qualara.Core.Contract.Api.Optional;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Container;
using ExhaustiveMatching;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Core.Contract.App;

/// <summary>Invoice operations against Sapera. Every call runs inside the register's session
/// scope; a failed command is thrown up to the caller.</summary>
public sealed partial class Invoices
{
    /// <summary>Marks the invoice delivered and waits for Sapera.</summary>
    public Task MarkDeliveredAsync(int invoiceId, InvoiceDeliveredByKind deliveredBy) =>
        registerAccess.Session.CallAsync(async clients => (await clients.Resolve<IInvoiceApiServiceAsyncClient>()
            .MarkInvoicesDeliveredByAsync(new MarkInvoicesDeliveredByCommand
            {
                InvoiceIds = [invoiceId],
                DeliveredBy = deliveredBy
            })).UnwrapValue(), nameof(MarkDeliveredAsync));

    /// <summary>Discards the invoice.</summary>
    public Task DiscardAsync(int invoiceId) =>
        registerAccess.Session.CallAsync(async clients => (await clients.Resolve<IInvoiceApiServiceAsyncClient>()
            .DiscardInvoiceAsync(new DiscardInvoiceCommand { InvoiceId = invoiceId })).UnwrapValue(), nameof(DiscardAsync));

    /// <summary>What must be settled before the invoice is booked, read straight from Sapera.</summary>
    public Task<InvoiceBookingCheck> BookingCheckAsync(int invoiceId)
        => registerAccess.Session.CallAsync(clients => CheckBookingAsync(clients, invoiceId), nameof(BookingCheckAsync));

    /// <summary>The order's operator and the list of operators to choose from, or null when
    /// the unit's setting to ask about the operator at invoicing is off, no operator is signed
    /// on, the order is not found, or the signed-on operator is the only choice. The signed-on
    /// operator leads the list.</summary>
    private async Task<InvoiceOrderOperator?> OrderOperatorAsync(IAppContainer clients, int salesOrderId, int organizationalUnitId)
    {
        var settings = clients.Resolve<ISettingsApiServiceAsyncClient>();
        var ask = (await settings.GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
        {
            CategorySystemName = "SalesOrderCategory",
            SettingSystemNames = ["AskAboutOperatorAtInvoicing"],
            LevelId = new() { Id = organizationalUnitId, TypeSystemName = "OrganizationalUnit" }
        })).UnwrapValue().FirstOrDefault()?.BoolValue ?? false;
        // The setting defaults to off when Sapera returns no value, so a unit without the setting
        // is never asked. No signed-on user also ends the check here, before the order is read.
        if (!ask || registerAccess.UserId is not { } userId)
            return null;
        // Only the order's own fields are needed, so no related properties are loaded.
        var order = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>()
            .GetSalesOrderAsync(new() { Id = salesOrderId, PropertiesToLoad = Optional.ToOptional(SalesOrderProperties.Basic) })).UnwrapValue().GetValueOrDefault();
        if (order is null)
            return null;
        // Only a positive operator user id counts as a booked operator. Zero, a negative id or no
        // operator leaves bookingUserId null.
        var bookingUserId = order.Operator?.UserId is > 0 and var operatorUserId ? operatorUserId : (int?)null;
        var others = registerAccess.Operators.Where(it => it.UserId != userId).ToList();
        // There is nothing to choose only when no other operator exists and the order already
        // belongs to the signed-on one. If the order has another operator or none, the question is
        // still asked, even when the list holds just the signed-on operator.
        if (others.Count == 0 && bookingUserId == userId)
            return null;
        // The signed-on operator is put first and removed from the others, so the list never holds
        // them twice. A missing user name becomes an empty string.
        return new(salesOrderId, bookingUserId, [new(userId, registerAccess.UserName ?? "", null), .. others]);
    }

    /// <summary>The product, variant and instance attributes that the invoice's items are
    /// missing, read straight from Sapera. Empty when no item has a product or nothing is
    /// missing.</summary>
    private static async Task<IReadOnlyList<MissingAttributes>?> MissingAttributesAsync(IAppContainer clients,
        IList<InvoiceItem> items)
    {
        // Only items whose inventory data is sales-item data with a positive product id are
        // checked. An empty result returns an empty list without calling Sapera.
        var data = items.Select(it => it.InventoryItemData).OfType<SalesItemInventoryData>().Where(it => it.ProductId > 0).ToList();
        if (data.Count == 0)
            return [];
        var attributes = clients.Resolve<IProductAttributeApiServiceAsyncClient>();
        var missing = (await attributes.GetMissingInventoryAttributesAsync(new()
        {
            StockItems = data.Select(it => new StockItem
                { ProductId = it.ProductId, VariantId = it.VariantId, InstanceId = it.InstanceId }).ToList()
        })).UnwrapValue().GetValueOrDefault();
        // The attribute definitions are fetched only when something is actually missing. This
        // spares a second call in the common case.
        if (missing is null || missing.IsEmpty)
            return [];
        var definitions = (await attributes.GetProductAttributesAsync(new())).UnwrapValue();
        var result = new List<MissingAttributes>();
        // Each missing list may be null and is then skipped. The result lists product rows first,
        // then variant rows, then instance rows.
        result.AddRange((missing.MissingProductAttributeItems ?? []).Select(it =>
            Missing(MissingAttributesOwner.Product, it, data.FirstOrDefault(item => item.ProductId == it.InventoryItemId))));
        result.AddRange((missing.MissingProductVariantAttributeItems ?? []).Select(it =>
            Missing(MissingAttributesOwner.Variant, it, data.FirstOrDefault(item => item.VariantId == it.InventoryItemId))));
        result.AddRange((missing.MissingProductInstanceAttributeItems ?? []).Select(it =>
            Missing(MissingAttributesOwner.Instance, it, data.FirstOrDefault(item => item.InstanceId == it.InventoryItemId))));
        return result;

        // The owner's rows are the missing attributes' definitions, still without values; the
        // name is the invoice line's.
        MissingAttributes Missing(MissingAttributesOwner owner, MissingInventoryAttributesItem it, SalesItemInventoryData? line) =>
            new(owner, it.InventoryItemId, line?.DisplayName ?? "",
                AttributeRows.Build(null, definitions.Where(definition => it.MissingProductAttributeIds.Contains(definition.Id)), []));
    }

    /// <summary>Writes the changed attribute values through the owner's own update command,
    /// one command per owner; a rejected command is thrown up to the caller.</summary>
    public async Task SaveMissingAttributesAsync(IReadOnlyList<(MissingAttributes Missing, IReadOnlyList<AttributeRow> Filled)> filled)
    {
        foreach (var (missing, rows) in filled)
        {
            // Only rows whose value differs from the original are sent. The comparison is done
            // against the fields that were loaded as missing.
            var set = AttributeRows.Changes(missing.Fields, rows).Where(it => !it.Cleared).Select(it => it.Row).ToList();
            // Nothing changed, nothing is written.
            if (set.Count == 0)
                continue;
            // Each owner gets its own session call. An owner written earlier stays written if a
            // later one throws.
            await registerAccess.Session.CallAsync(async clients =>
            {
                switch (missing.Owner)
                {
                    case MissingAttributesOwner.Product:
                        (await clients.Resolve<IProductApiServiceAsyncClient>().UpdateProductAsync(new()
                        {
                            EntityId = missing.Id,
                            ModelUpdates = set.Select(row =>
                            {
                                var update = new SetProductAttributeValueModelUpdate { ProductAttributeId = row.Id };
                                // The bool setter is passed in as a callback because each update
                                // type has its own BoolValue property. AttributeRows.Fill can't
                                // set it through a shared type.
                                AttributeRows.Fill(update, row, value => update.BoolValue = Optional.ToOptional(value));
                                return (IModelUpdateContract<ProductUpdateModel>) update;
                            }).ToList()
                        })).UnwrapValue();
                        break;
                    case MissingAttributesOwner.Variant:
                        (await clients.Resolve<IProductVariantApiServiceAsyncClient>().UpdateProductVariantAsync(new()
                        {
                            EntityId = missing.Id,
                            ModelUpdates = set.Select(row =>
                            {
                                var update = new SetProductVariantAttributeValueModelUpdate { ProductAttributeId = row.Id };
                                AttributeRows.Fill(update, row, value => update.BoolValue = Optional.ToOptional(value));
                                return (IModelUpdateContract<ProductVariantUpdateModel>) update;
                            }).ToList()
                        })).UnwrapValue();
                        break;
                    case MissingAttributesOwner.Instance:
                        (await clients.Resolve<IProductInstanceApiServiceAsyncClient>().UpdateProductInstanceAsync(new()
                        {
                            EntityId = missing.Id,
                            ModelUpdates = set.Select(row =>
                            {
                                var update = new SetProductInstanceAttributeValueModelUpdate { ProductAttributeId = row.Id };
                                AttributeRows.Fill(update, row, value => update.BoolValue = Optional.ToOptional(value));
                                return (IModelUpdateContract<ProductInstanceModel>) update;
                            }).ToList()
                        })).UnwrapValue();
                        break;
                    // Adding an owner kind without a case here fails at run time with an
                    // exhaustive-match error.
                    default: throw ExhaustiveMatch.Failed(missing.Owner);
                }
                // The session call needs a result, so a constant is returned once the update has
                // been unwrapped.
                return true;
            }, nameof(SaveMissingAttributesAsync));
        }
    }

    /// <summary>Sets the order's operator.</summary>
    public async Task SetOrderOperatorAsync(int salesOrderId, int operatorUserId)
    {
        var result = await registerAccess.Session.CallAsync(async clients =>
            (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().UpdateSalesOrderAsync(new()
            {
                EntityId = salesOrderId,
                ModelUpdates = [new SetSalesOrderOperatorUpdate { OperatorUserId = operatorUserId }]
            })).UnwrapValue(), nameof(SetOrderOperatorAsync));
        // UnwrapValue only covers a failed call. A call that returns a non-success code still has
        // to be turned into an exception here, or the change would be lost without notice.
        if (result.Code != UpdateSalesOrderResultCode.Success)
            throw new InvalidOperationException(Texts.LF("Sapera gemte ikke ordrens ekspedient: {0}", result.Code));
    }

    /// <summary>Whether the date lies in an open, a closed or no financial period of the unit.</summary>
    public Task<InvoiceDateState> DateStateAsync(int organizationalUnitId, DateTimeOffset date)
        => registerAccess.Session.CallAsync(clients => DateStateAsync(clients, organizationalUnitId, date), nameof(DateStateAsync));

    private static async Task<InvoiceDateState> DateStateAsync(IAppContainer clients, int organizationalUnitId,
        DateTimeOffset date)
    {
        var state = (await clients.Resolve<IFinancialPeriodApiServiceAsyncClient>()
            .CheckFinancialDateValidAsync(new() { FinancialDate = date, OrganizationalUnitId = Optional.ToOptional(organizationalUnitId) })).UnwrapValue().ResultCode;
        // An unknown result code from Sapera throws instead of being treated as open.
        return state switch
        {
            FinancialDateValidationResultCode.PartIsOpen => InvoiceDateState.Open,
            FinancialDateValidationResultCode.PartIsClosed => InvoiceDateState.Closed,
            FinancialDateValidationResultCode.PartIsAbsent => InvoiceDateState.NoPeriod,
            _ => throw ExhaustiveMatch.Failed(state)
        };
    }

    /// <summary>Changes the invoice's date. A rejected command is thrown up to the caller.</summary>
    public async Task SetInvoiceDateAsync(int invoiceId, DateTimeOffset date)
    {
        var result = await registerAccess.Session.CallAsync(async clients =>
            (await clients.Resolve<IInvoiceApiServiceAsyncClient>().UpdateInvoiceAsync(new()
            {
                EntityId = invoiceId,
                ModelUpdates = [new ChangeInvoiceModelUpdate { InvoiceDate = new() { Value = date } }]
            })).UnwrapValue(), nameof(SetInvoiceDateAsync));
        // A non-success result code is thrown here as well, in the same way as for the operator.
        if (result.Code != UpdateInvoiceResultCode.Success)
            throw new InvalidOperationException(Texts.LF("Sapera gemte ikke fakturaen: {0}", result.Code));
    }

    /// <summary>The line's unit price without VAT less its cost price, or null when the line
    /// has no positive quantity or a negative amount.</summary>
    private static decimal? Profit(InvoiceItem item)
    {
        // Guards the division by quantity. A line with zero or negative quantity, or with a
        // negative amount, gets no profit at all rather than a misleading figure.
        if (item.Quantity <= 0 || item.Amount < 0)
            return null;
        // A VAT-exempt line counts as zero VAT even when its financial data carries a rate.
        // Missing financial data also counts as zero.
        var vatRate = item.IsExemptVat ? 0 : item.FinancialData?.VatRate ?? 0;
        // Rounds the per-unit gross to cents first, then strips VAT and rounds again. With an
        // amount of 250 for 3 units, the unit price is 83.33. At a VatRate of 25 this gives 83.33
        // / 1.25 = 66.664, which rounds to 66.66. VatRate is divided by PageSize, so a change to
        // PageSize changes this result.
        var salesPrice = Math.Round(Math.Round(item.Amount / item.Quantity, 2, MidpointRounding.AwayFromZero)
            / (1 + vatRate / PageSize), 2, MidpointRounding.AwayFromZero);
        // A missing cost price counts as zero, so such a line reports its whole net price as
        // profit.
        return Math.Round(salesPrice - (item.InventoryItemData?.CostPrice ?? 0), 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>Asks Sapera to send the customer a payment link for the invoice. Null when the
    /// link is sent; otherwise the reason in the shop's language. A failed command is thrown
    /// up to the caller.</summary>
    public async Task<string?> SendPaymentLinkAsync(int invoiceId)
    {
        var result = await registerAccess.Session.CallAsync(async clients =>
            (await clients.Resolve<IPaymentLinkApiServiceAsyncClient>().GenerateInvoicePaymentLinkAsync(new()
            {
                InvoiceId = invoiceId,
                SendLinkToCustomer = true
            })).UnwrapValue(), nameof(SendPaymentLinkAsync));
        // Only Success returns null. Every other known kind becomes a message for the shop, and an
        // unknown kind throws.
        return result.ResultKind switch
        {
            GenerateInvoicePaymentLinkResultKind.Success => null,
            GenerateInvoicePaymentLinkResultKind.ActorMissingCommunicationInfo
                => Texts.L("Kunden har ikke gyldig e-mail eller telefon, eller samtykke."),
            GenerateInvoicePaymentLinkResultKind.InvoiceInvalidState => Texts.L("Fakturaen skal være bogført, før der kan sendes betalingslink."),
            GenerateInvoicePaymentLinkResultKind.PaymentAlreadyCompleted => Texts.L("Fakturaen er allerede betalt."),
            _ => throw ExhaustiveMatch.Failed(result.ResultKind)
        };
    }

    /// <summary>Captures the invoice's online payment at Sapera. Null when the payment is
    /// captured; otherwise the reason in the shop's language. A failed command is thrown up
    /// to the caller.</summary>
    public async Task<string?> CollectPaymentAsync(int invoiceId)
    {
        var result = await registerAccess.Session.CallAsync(async clients =>
            (await clients.Resolve<IInvoiceApiServiceAsyncClient>()
                .CapturePaymentAsync(new() { InvoiceId = invoiceId })).UnwrapValue(), nameof(CollectPaymentAsync));
        // Only Success returns null. An unknown code throws instead of being shown as a reason.
        return result.Code switch
        {
            CaptureEPayPaymentResultCode.Success => null,
            CaptureEPayPaymentResultCode.InvoiceNotExists => Texts.L("Fakturaen findes ikke længere i Sapera"),
            CaptureEPayPaymentResultCode.InvoiceIsNotBooked => Texts.L("Fakturaen er ikke bogført."),
            CaptureEPayPaymentResultCode.EPayPaymentAlreadyCaptured => Texts.L("Betalingen er allerede hentet."),
            CaptureEPayPaymentResultCode.EPayPaymentFailed => Texts.L("Betalingen kunne ikke hentes."),
            CaptureEPayPaymentResultCode.EPaySettingsAreInvalid => Texts.L("Opsætningen af onlinebetaling er ikke korrekt i Sapera."),
            CaptureEPayPaymentResultCode.InvoicePaymentNotExists => Texts.L("Der er ingen onlinebetaling på fakturaen."),
            _ => throw ExhaustiveMatch.Failed(result.Code)
        };
    }
}
