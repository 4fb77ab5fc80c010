/*
 * Builds a purchase invoice from an ordered purchase order by collecting model updates and sending
 * them in one create command. It loads the order, then the in-stock deliveries for its lines that
 * have a delivered quantity, then product info for the ordered products. An InvoiceLineAccounts
 * built from those products and the supplier's VAT fills each line's exemption flag and financial
 * data. The update list starts with a supplier update and a header update. Lines are then added
 * for quantity that is neither delivered nor invoiced, followed by lines from ReceiptLineAsync for
 * delivery items, and finally the order's charges when nothing has yet been delivered or invoiced.
 * It returns the new invoice id, or throws when the order is missing, not in Ordered state, has
 * nothing left to invoice, or creation fails.
 */
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Documents
{
    /// <summary>
    /// The unit argument is the organization unit for the product lookup and the accounts helper.
    /// The invoice itself is created under the order's own organizational unit.
    /// </summary>
    public async Task<int> CreateInvoiceFromPurchaseOrderAsync(IAppContainer clients, int orderId, int unit)
    {
        var purchaseOrder = (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>().GetPurchaseOrderAsync(new GetPurchaseOrderRequest { Id = orderId }))
            .UnwrapValue()
            .GetValueOrDefault()
            ?? throw new InvalidOperationException(Texts.L("Indkøbsordren findes ikke længere i Sapera."));
        if (purchaseOrder.State != PurchaseOrderState.Ordered)
        {
            throw new InvalidOperationException(Texts.L("Kun en bestilt indkøbsordre kan faktureres."));
        }

        // Lines without inventory item data are dropped. Sorting by Order and then Id fixes the
        // sequence in which invoice lines are created.
        var orderItems = (purchaseOrder.PurchaseOrderItems ?? [])
            .Where(it => it.InventoryItemData is not null)
            .OrderBy(it => it.Order)
            .ThenBy(it => it.Id)
            .ToList();

        // The delivery lookup is skipped when no line has a delivered quantity. Of the deliveries
        // returned, only those in the InStock state are kept.
        var itemIds = orderItems.Where(it => it.DeliveredQuantity != decimal.Zero).Select(it => it.Id).ToList();
        var deliveries = itemIds.Count == 0
            ? []
            : (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>()
                .GetPurchaseDeliveriesByPurchaseOrderItemIdsAsync(new GetPurchaseDeliveriesByPurchaseOrderItemIdsRequest
                {
                    PurchaseOrderItemIds = itemIds,
                    PropertiesToLoad = PurchaseDeliveryProperties.Items,
                })).UnwrapValue().Where(it => it.State == PurchaseDeliveryState.InStock).ToList();

        var productIds = orderItems.Select(it => it.InventoryItemData!.ProductId).Distinct().ToList();
        var productInfos = (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductInfosAsync(
            new GetProductInfosRequest { Ids = productIds, OrganizationUnitId = unit.ToOptional() })).UnwrapValue();
        var products = productInfos.ToDictionary(it => it.Id);
        // Vat stays null when the order has no supplier actor id.
        var accounts = new InvoiceLineAccounts(clients, unit, products)
        {
            Vat = purchaseOrder.Supplier?.ActorId is { } supplierId
                ? await SupplierVatAsync(clients, supplierId, false, unit)
                : null,
        };

        // Exactly two header updates start the list, and the count check further down relies on
        // this. A blank supplier reference or subject is sent as null.
        var updates = new List<IModelUpdateContract<PurchaseInvoice>>
        {
            new SetPurchaseInvoiceSupplierModelUpdate
            {
                Actor = new() { Value = new SupplierDescriptor { ActorId = purchaseOrder.Supplier?.ActorId, FullName = purchaseOrder.Supplier?.FullName ?? "" } },
            },
            new ChangePurchaseInvoiceModelUpdate
            {
                InvoiceDate = new() { Value = DateTimeOffset.Now.Date },
                SupplierReference = new() { Value = string.IsNullOrWhiteSpace(purchaseOrder.SupplierReference) ? null : purchaseOrder.SupplierReference },
                Subject = new() { Value = string.IsNullOrWhiteSpace(purchaseOrder.Subject) ? null : purchaseOrder.Subject },
            },
        };

        foreach (var line in orderItems)
        {
            // Remaining is the quantity covered by neither deliveries nor earlier invoices. For
            // example, a quantity of 10 with 4 delivered and 6 invoiced gives a max of 6 and
            // leaves 4.
            var max = Math.Max(line.DeliveredQuantity, line.InvoicedQuantity);
            var remaining = line.Quantity - max;
            if (remaining <= decimal.Zero)
            {
                continue;
            }

            var product = products.GetValueOrDefault(line.InventoryItemData!.ProductId);
            // Products that require one instance per line are split into lines of 1, rounding up,
            // so a remaining quantity of 2.5 yields three lines. All other products get a single
            // line for the whole remaining quantity.
            var parts = product?.IsInstanceRequired == true && product.InstanceRequirementOnPurchase == InstanceRequirementOnPurchaseKind.OneInstancePerLine
                ? Enumerable.Range(0, (int)Math.Ceiling(remaining)).Select(_ => decimal.One)
                : [remaining];
            foreach (var quantity in parts)
            {
                updates.Add(new CreatePurchaseInvoiceItemModelUpdate
                {
                    Uuid = Guid.NewGuid().ToOptional(),
                    Order = line.Order.ToOptional(),
                    Quantity = quantity,
                    Price = line.Price,
                    DiscountAmount = decimal.Zero,
                    IsExemptVat = accounts.IsExempt,
                    Location = line.Location?.ToOptional(),
                    InventoryItemData = InvoiceInventoryData(line.InventoryItemData!),
                    FinancialData = await accounts.ForAsync(line.InventoryItemData!.ProductId),
                    PurchaseOrderItemReference = new PurchaseOrderItemReference
                    {
                        PurchaseOrderId = purchaseOrder.Id,
                        PurchaseOrderIdentifier = purchaseOrder.Identifier,
                        PurchaseOrderItemId = line.Id,
                    }.ToOptional(),
                });
            }
        }

        var orderLines = orderItems.ToDictionary(it => it.Id);
        foreach (var delivery in deliveries)
        {
            // Only delivery items that point at a kept order line are used. Each receipt line
            // takes the order position of its order line, and a null from ReceiptLineAsync adds
            // nothing.
            foreach (var item in delivery.PurchaseDeliveryItems?.Where(it => it.PurchaseOrderItemReference?.PurchaseOrderItemId is { } id && orderLines.ContainsKey(id)) ?? [])
            {
                var orderLine = orderLines[item.PurchaseOrderItemReference!.PurchaseOrderItemId!.Value];
                if (await ReceiptLineAsync(delivery, item, orderLine.Order, accounts) is { } update)
                {
                    updates.Add(update);
                }
            }
        }

        // A count of two means only the header updates exist, so no invoice line was added.
        if (updates.Count == 2)
        {
            throw new InvalidOperationException(Texts.L("Der er intet tilbage at fakturere på ordren."));
        }

        // The order's charges are copied only when no line has any delivered or invoiced quantity.
        if (orderItems.All(it => it.DeliveredQuantity == decimal.Zero && it.InvoicedQuantity == decimal.Zero))
        {
            updates.AddRange(ChargeCopies(purchaseOrder.LoadingOrDiscounts, await ChargeSettingsAsync(clients)));
        }

        var response = await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().CreatePurchaseInvoiceAsync(new CreatePurchaseInvoiceCommand
        {
            OrganizationalUnitId = purchaseOrder.OrganizationalUnitId.ToOptional(),
            UniqueId = Guid.NewGuid().ToOptional(),
            ModelUpdates = updates,
        });
        // Any result code other than Success throws, with the code included in the message.
        var result = response.UnwrapValue()!;
        if (result.Code != CreatePurchaseInvoiceResultCode.Success)
        {
            throw new InvalidOperationException(Texts.LF("Sapera oprettede ikke købsfakturaen: {0}", (object)result.Code));
        }

        return result.PurchaseInvoiceId;
    }
}
