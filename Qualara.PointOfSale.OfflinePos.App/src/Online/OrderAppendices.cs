/*
 * Collects the appendix markers (accounting and stock appendix numbers, each with a localized
 * caption) that belong to a sales order, an invoice or a purchase invoice, by reading them online.
 * Every read goes through the register session's CallAsync, resolving one service client per call.
 * Stock appendices are referenced by id, so each one costs a further lookup in StockNumberAsync
 * that turns the id into its appendix number. Records that are not found are dropped rather than
 * failing the listing. ListAsync reuses ForPurchaseInvoiceAsync for an optional purchase invoice.
 */
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>The appendix markers (stock and accounting appendices) of an order, an invoice or a purchase invoice, read online
/// over the register's session. Each marker carries the caption of the document it belongs to.</summary>
public sealed class OrderAppendices(RegisterAccess access)
{
    /// <summary>The appendices of a sales order: its stock appendix, the accounting and stock appendices of each of its non-void
    /// invoices, the accounting appendices of its dispatches and, when a purchase invoice is given, that purchase invoice's own
    /// appendices.</summary>
    public async Task<IReadOnlyList<OrderAppendix>> ListAsync(
        int orderId, string orderCaption, int? purchaseInvoiceId = null)
    {
        // A missing order yields null here, not an error; the invoice and dispatch queries below
        // still run, so their appendices are listed even without the order.
        Qualara.Financial.Web.ServiceClients.SalesOrder? order = await access.Session.CallAsync(
            async clients => (await clients
                .Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(new()
                {
                    Id = orderId
                })).UnwrapValue().GetValueOrDefault());
        // Discarded invoices are removed before any use, so neither their accounting nor their
        // stock appendices appear.
        var invoices = (await access.Session.CallAsync(
                async clients => (await clients
                    .Resolve<IInvoiceApiServiceAsyncClient>().GetInvoicesBySalesOrderAsync(new()
                    {
                        SalesOrderId = orderId
                    })).UnwrapValue()))
            .Where(it => it.State != InvoiceState.Discarded)
            .ToList();
        // Dispatches are taken as returned, without any state filter.
        var dispatches = await access.Session.CallAsync(
            async clients => (await clients
                .Resolve<IDispatchApiServiceAsyncClient>().GetDispatchesBySalesOrderAsync(new()
                {
                    SalesOrderId = orderId
                })).UnwrapValue());
        var appendices = new List<OrderAppendix>();
        // Both the id and the resolved number must exist; a stock appendix id whose lookup finds
        // nothing adds no entry.
        if (order?.StockAppendixId is { } orderStock &&
            await StockNumberAsync(orderStock) is { } orderStockNo)
        {
            // The order's entry takes the caller's caption, because the loaded order's identifier
            // is not used here.
            appendices.Add(new(IsStock: true, orderStockNo, orderCaption));
        }
        // The pattern "is > 0" rejects null as well as zero, so invoices without an accounting
        // appendix are skipped.
        appendices.AddRange(invoices.Where(it => it.AccountingAppendixNumber is > 0).Select(it =>
            new OrderAppendix(false, it.AccountingAppendixNumber!.Value, Texts.LF("Faktura {0}", it.Identifier))));
        appendices.AddRange(dispatches.Where(it => it.AccountingAppendixNumber is > 0).Select(it =>
            new OrderAppendix(false, it.AccountingAppendixNumber!.Value, Texts.LF("Levering {0}", it.Identifier))));
        // Stock numbers need an awaited lookup per invoice, so this is a loop; these entries come
        // after all invoice and dispatch accounting entries.
        foreach (Invoice invoice in invoices.Where(it => it.StockAppendixId.HasValue))
        {
            if (await StockNumberAsync(invoice.StockAppendixId!.Value) is { } stockNo)
            {
                appendices.Add(new(IsStock: true, stockNo, Texts.LF("Faktura {0}", invoice.Identifier)));
            }
        }
        if (purchaseInvoiceId is { } purchaseId)
        {
            // Goods receipts are left out here, which also makes the purchase invoice load with
            // Basic properties instead of Items.
            appendices.AddRange(await ForPurchaseInvoiceAsync(purchaseId, withReceipts: false));
        }
        return appendices;
    }

    /// <summary>The appendices of a <b>purchase</b> invoice: its accounting appendix and stock appendix, its accounting payment
    /// appendix when that differs from the accounting appendix and, when <paramref name="withReceipts"/> is set, the stock appendices
    /// of the "Varemodtagelse" (goods receipts) the invoice was made from.</summary>
    public async Task<IReadOnlyList<OrderAppendix>> ForPurchaseInvoiceAsync(int purchaseInvoiceId, bool withReceipts = true)
    {
        // Items are loaded only when receipts are wanted, since only the receipt search below
        // reads PurchaseInvoiceItems.
        PurchaseInvoice? purchase = await access.Session.CallAsync(
            async clients => (await clients
                .Resolve<IPurchaseInvoiceApiServiceAsyncClient>().GetPurchaseInvoiceAsync(new()
                {
                    Id = purchaseInvoiceId,
                    PropertiesToLoad = withReceipts
                        ? PurchaseInvoiceProperties.Items
                        : PurchaseInvoiceProperties.Basic
                })).UnwrapValue().GetValueOrDefault());
        if (purchase is null)
        {
            // An unknown purchase invoice gives an empty list instead of an error.
            return [];
        }
        var appendices = new List<OrderAppendix>();
        // The same caption is shared by the accounting and stock entries and is nested inside the
        // payment caption.
        string caption = Texts.LF("Købsfaktura {0}", purchase.Identifier);
        if (purchase.AccountingAppendixNumber is > 0)
        {
            appendices.Add(new(false, purchase.AccountingAppendixNumber.Value, caption));
        }
        if (purchase.StockAppendixId is { } purchaseStock &&
            await StockNumberAsync(purchaseStock) is { } purchaseStockNo)
        {
            appendices.Add(new(IsStock: true, purchaseStockNo, caption));
        }
        // A payment appendix equal to the accounting appendix would duplicate it: accounting 57
        // and payment 57 give one entry, while payment 58 adds a second entry captioned as the
        // payment of this purchase invoice.
        if (purchase.AccountingPaymentAppendixNumber is { } paymentAppendix && paymentAppendix > 0 &&
            paymentAppendix != purchase.AccountingAppendixNumber)
        {
            appendices.Add(new(false, paymentAppendix, Texts.LF("Betaling af {0}", caption)));
        }
        // Without receipts the result stops at the invoice's own appendices.
        if (!withReceipts)
        {
            return appendices;
        }
        // The receipts, those named by the invoice items directly by id and the rest through their purchase order items.
        var items = purchase.PurchaseInvoiceItems ?? [];
        // OfType<int> drops the items with no delivery reference. For example, items referencing
        // deliveries 5, 5 and 7 plus one item with only purchase order item 12 give receiptIds [5,
        // 7] and orderItemIds [12].
        var receiptIds = items.Select(it => it.PurchaseDeliveryItemReference?.PurchaseDeliveryId).OfType<int>().Distinct().ToList();
        // Only items without a direct delivery id fall back to their purchase order item, so an
        // item is never searched both ways.
        var orderItemIds = items.Where(it => it.PurchaseDeliveryItemReference?.PurchaseDeliveryId is null)
            .Select(it => it.PurchaseOrderItemReference?.PurchaseOrderItemId).OfType<int>().Distinct().ToList();
        var receipts = new List<PurchaseDelivery>();
        if (receiptIds.Count > 0)
        {
            // The by-ids call returns optional entries; ids that resolve to nothing are filtered
            // out by GetValueOrDefault and OfType.
            receipts.AddRange((await access.Session.CallAsync(
                    async clients => (await clients
                        .Resolve<IPurchaseDeliveryApiServiceAsyncClient>().GetPurchaseDeliveriesByIdsAsync(new()
                        {
                            Ids = receiptIds,
                            PropertiesToLoad = PurchaseDeliveryProperties.Basic
                        })).UnwrapValue()))
                .Select(it => it.GetValueOrDefault()).OfType<PurchaseDelivery>());
        }
        if (orderItemIds.Count > 0)
        {
            // One purchase order item can have several deliveries, and all of them are returned
            // here.
            var byOrderItems = await access.Session.CallAsync(
                async clients => (await clients
                    .Resolve<IPurchaseDeliveryApiServiceAsyncClient>()
                    .GetPurchaseDeliveriesByPurchaseOrderItemIdsAsync(new()
                    {
                        PurchaseOrderItemIds = orderItemIds,
                        PropertiesToLoad = PurchaseDeliveryProperties.Basic
                    })).UnwrapValue());
            // Deliveries already fetched by id are skipped, but duplicates among the order-item
            // results themselves are left for DistinctBy below.
            receipts.AddRange(byOrderItems.Where(it => !receiptIds.Contains(it.Id)));
        }
        // DistinctBy keeps the first appendix of a receipt listed twice.
        foreach (PurchaseDelivery receipt in receipts.Where(it => it.StockAppendixId.HasValue).DistinctBy(it => it.Id))
        {
            // Receipts come after the invoice's own entries, in the order id-fetched receipts
            // first, then those found through order items.
            if (await StockNumberAsync(receipt.StockAppendixId!.Value) is { } stockNo)
            {
                appendices.Add(new(IsStock: true, stockNo, Texts.LF("Varemodtagelse {0}", receipt.Identifier)));
            }
        }
        return appendices;
    }

    /// <summary>The appendices of an <b>invoice</b>: its own accounting appendix and stock appendix, the stock appendices of the
    /// sales orders its lines reference, and the accounting appendices of the dispatches of the referenced order lines.</summary>
    public async Task<IReadOnlyList<OrderAppendix>> ForInvoiceAsync(int invoiceId)
    {
        // The invoice lines are loaded because the order and dispatch links below come from them.
        Invoice? invoice = await access.Session.CallAsync(
            async clients => (await clients
                .Resolve<IInvoiceApiServiceAsyncClient>().GetInvoiceAsync(new()
                {
                    Id = invoiceId,
                    PropertiesToLoad = InvoiceProperties.InvoiceItems.ToOptional()
                })).UnwrapValue().GetValueOrDefault());
        if (invoice is null)
        {
            // An unknown invoice gives an empty list.
            return [];
        }
        string caption = Texts.LF("Faktura {0}", invoice.Identifier);
        var appendices = new List<OrderAppendix>();
        if (invoice.AccountingAppendixNumber is > 0)
        {
            appendices.Add(new(false, invoice.AccountingAppendixNumber.Value, caption));
        }
        if (invoice.StockAppendixId is { } stock && await StockNumberAsync(stock) is { } stockNo)
        {
            appendices.Add(new(IsStock: true, stockNo, caption));
        }
        // Lines without a sales order reference, or with a reference lacking SalesOrderId, are
        // excluded here and so also from the dispatch lookup below.
        var references = (invoice.InvoiceItems ?? [])
            .Select(it => it.SalesOrderItemReference)
            .Where(it => it is not null && it.SalesOrderId.HasValue)
            .ToList();
        // Distinct ids keep an order referenced by several lines from being fetched and listed
        // more than once.
        var orderIds = references.Select(it => it!.SalesOrderId!.Value).Distinct().ToList();
        if (orderIds.Count > 0)
        {
            var orders = await access.Session.CallAsync(
                async clients => (await clients
                    .Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrdersByIdsAsync(new()
                    {
                        Ids = orderIds,
                        PropertiesToLoad = SalesOrderProperties.Basic
                    })).UnwrapValue());
            // Orders the by-ids call cannot resolve are dropped instead of failing the listing.
            foreach (Qualara.Financial.Web.ServiceClients.SalesOrder order in orders.Select(it => it.GetValueOrDefault())
                         .OfType<Qualara.Financial.Web.ServiceClients.SalesOrder>())
            {
                if (order.StockAppendixId is { } orderStock &&
                    await StockNumberAsync(orderStock) is { } orderStockNo)
                {
                    // Each order is captioned by its own identifier, unlike ListAsync where the
                    // caller supplies the caption.
                    appendices.Add(new(IsStock: true, orderStockNo, Texts.LF("Ordre {0}", order.Identifier)));
                }
            }
            // Only references that also carry a SalesOrderItemId contribute; with none of them, no
            // dispatch query is made.
            var itemIds = references.Select(it => it!.SalesOrderItemId).OfType<int>().Distinct().ToList();
            if (itemIds.Count > 0)
            {
                var dispatches = await access.Session.CallAsync(
                    async clients => (await clients
                        .Resolve<IDispatchApiServiceAsyncClient>().GetDispatchesBySalesOrderItemIdsAsync(new()
                        {
                            SalesOrderItemIds = itemIds
                        })).UnwrapValue());
                // Dispatches with a null or non-positive accounting appendix number add nothing.
                appendices.AddRange(dispatches.Where(it => it.AccountingAppendixNumber is > 0).Select(it =>
                    new OrderAppendix(false, it.AccountingAppendixNumber!.Value, Texts.LF("Levering {0}", it.Identifier))));
            }
        }
        return appendices;
    }

    /// <summary>
    /// Returns null when the stock appendix is not found, which makes each caller skip that entry.
    /// Every call is its own round trip through the session.
    /// </summary>
    private async Task<int?> StockNumberAsync(int stockAppendixId) =>
        (await access.Session.CallAsync(
            async clients => (await clients
                .Resolve<IStockAppendiciesApiServiceAsyncClient>().GetStockAppendixAsync(new()
                {
                    Id = stockAppendixId
                })).UnwrapValue().GetValueOrDefault()))?.AppendixNo;
}
