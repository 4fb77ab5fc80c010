/*
 * Matches a purchase invoice's order-linked lines to the supplier's not yet invoiced purchase
 * order lines, pages restock suggestions for the shop's organizational unit, and reads a sales
 * order quote's total. Each operation resolves its service client from the container it is given
 * and unwraps the response. A missing invoice or quote throws with a localized message. The
 * restock paging also reads the instance's Rows page size and access unit.
 */
using System.ComponentModel;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Shop-wide document operations against Sapera: purchase intake (matching invoice lines to the
/// supplier's open orders), restock suggestions and sales order quotes.
/// </summary>
public sealed partial class Documents
{

    /// <summary>
    /// For each invoice line, the supplier's orders with not yet invoiced quantity of the same
    /// product, variant and unit: their undelivered-to-invoice arrivals first, then whatever
    /// quantity no delivery row carries.
    /// </summary>
    public static async Task<IReadOnlyDictionary<int, IReadOnlyList<OrderLineMatch>>> FetchOrderMatchesAsync(
        IAppContainer clients, int invoiceId)
    {
        PurchaseInvoice invoice = (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
            .GetPurchaseInvoiceAsync(new GetPurchaseInvoiceRequest
            {
                Id = invoiceId,
                PropertiesToLoad = PurchaseInvoiceProperties.Items
            })).UnwrapValue().GetValueOrDefault()
            ?? throw new InvalidOperationException(Texts.L("Købsfakturaen findes ikke længere i Sapera."));

        // The line's own location unit wins; the invoice's unit is the fallback. The same rule
        // builds the request keys and the later lookup, so the two always agree.
        int OwnerOf(PurchaseInvoiceItem line) => line.Location?.OrganizationalUnitId ?? invoice.OrganizationalUnitId;

        // Only lines that already reference an order item are matched. A null item list counts as
        // empty.
        List<PurchaseInvoiceItem> pinned = (invoice.PurchaseInvoiceItems ?? []).Where(l => l.PurchaseOrderItemReference is not null).ToList();
        // Distinct collapses lines that share product, variant and unit, so the service is asked
        // once per key.
        List<(int ProductId, int? VariantId, int OrganizationalUnitId)> keys = pinned
            .Select(it => (it.InventoryItemData.ProductId, it.InventoryItemData.VariantId, OrganizationalUnitId: OwnerOf(it)))
            .Distinct().ToList();
        // With no pinned lines or no supplier actor, an empty result is returned without calling
        // the order service.
        if (keys.Count == 0 || invoice.Supplier?.ActorId is not { } supplierActorId)
            return new Dictionary<int, IReadOnlyList<OrderLineMatch>>();

        Response<NotInvoicedPurchaseOrderItemsMatchesResult> result = await clients
            .Resolve<IPurchaseOrderApiServiceAsyncClient>().GetNotInvoicedPurchaseOrderItemsMatchesAsync(
                new GetNotInvoicedPurchaseOrderItemsMatchesRequest
                {
                    SupplierActorId = supplierActorId,
                    MatchKeys = keys.Select(it => new PurchaseOrderMatchKey
                    { ProductId = it.ProductId, VariantId = it.VariantId, OrganizationalUnitId = it.OrganizationalUnitId }).ToList()
                });
        NotInvoicedPurchaseOrderItemsMatchesResult x = result.UnwrapValue();

        var lines = new Dictionary<int, IReadOnlyList<OrderLineMatch>>();
        foreach (PurchaseInvoiceItem line in pinned)
        {
            // The first returned group with the line's key is used; a line with no group gets no
            // candidates.
            PurchaseOrderItemsMatches? match = (x.Matches ?? [])
                .FirstOrDefault(it => it.MatchKey.ProductId == line.InventoryItemData.ProductId
                    && it.MatchKey.VariantId == line.InventoryItemData.VariantId
                    && it.MatchKey.OrganizationalUnitId == OwnerOf(line));
            var candidates = new List<OrderLineMatch>();
            foreach (PurchaseOrderItemMatch order in match?.PurchaseOrderItems ?? [])
            {
                // Open quantity is ordered minus invoiced, e.g. 10 ordered and 4 invoiced gives 6.
                decimal open = order.OrderItem.Quantity - order.OrderItem.InvoicedQuantity;
                // Orders with nothing open are skipped, as are orders whose open sign differs from
                // the line's. A negative credit line thus only pairs with negative open quantity.
                if (Math.Sign(open) == 0 || Math.Sign(open) != Math.Sign(line.Quantity)) continue;
                // arrivals *for this order* only: its own delivered rows that no invoice is booked
                // against yet, matching the line's instance when it has one
                foreach (PurchaseDeliveryItem arrival in (order.DeliveryItems ?? [])
                    .Where(it => it.InvoicedQuantity == 0 && it.PurchaseDelivery is { State: PurchaseDeliveryState.InStock }
                        && (line.InventoryItemData.InstanceId is null
                            || it.InventoryItemData?.InstanceId == line.InventoryItemData.InstanceId)))
                {
                    // The arrival's magnitude takes the open quantity's sign, and a null quantity
                    // counts as 0: open -6 with arrival 4 gives -4. The last argument is true when
                    // that amount covers the whole line.
                    decimal delivered = Math.Sign(open) * Math.Abs(arrival.Quantity ?? 0);
                    candidates.Add(new OrderLineMatch(order.OrderItem.PurchaseOrderId,
                        order.OrderItem.PurchaseOrder?.Identifier ?? $"#{order.OrderItem.PurchaseOrderId}",
                        order.OrderItem.Id, arrival.PurchaseDeliveryId, arrival.PurchaseDelivery?.Identifier, arrival.Id,
                        delivered, Math.Abs(delivered) >= Math.Abs(line.Quantity)));
                }
                // the order's quantity no delivery row carries is offered as well
                decimal coveredBy = Math.Abs(open) - (order.DeliveryItems ?? []).Sum(it => Math.Abs(it.Quantity ?? 0));
                // Every delivery row is subtracted, including invoiced or not-in-stock ones. Open
                // 6 with rows of 4 leaves 2, offered without delivery ids; zero or less adds
                // nothing.
                if (coveredBy > 0)
                    candidates.Add(new OrderLineMatch(order.OrderItem.PurchaseOrderId,
                        order.OrderItem.PurchaseOrder?.Identifier ?? $"#{order.OrderItem.PurchaseOrderId}",
                        order.OrderItem.Id, null, null, null,
                        Math.Sign(open) * coveredBy, coveredBy >= Math.Abs(line.Quantity)));
            }
            // Lines without candidates get no entry, so callers see absence rather than an empty
            // list.
            if (candidates.Count > 0) lines[line.Id] = candidates;
        }
        return lines;
    }

    private async Task<IReadOnlyList<RestockSuggestion>> FetchRestockSuggestionsAsync(IAppContainer clients, int? supplierId)
    {
        var suggestions = new List<RestockSuggestion>();
        // Paging stops once the offset reaches 500 or a short page arrives.
        for (int offset = 0; offset < 500; offset += Rows)
        {
            var suggestion = await clients
                .Resolve<IPurchaseOrderApiServiceAsyncClient>().GetRestockProductInfosForPurchasePageAsync(
                    new GetRestockProductInfosForPurchasePageRequest
                    {
                        Offset = offset,
                        Count = Rows,
                        SupplierId = supplierId.HasValue ? supplierId.Value.ToOptional() : null,
                        StockOrganizationalUnitId = access.OrganizationalUnitId.ToOptional()
                    });
            IList<RestockProductInfoForPurchase> page = suggestion.UnwrapValue().Entries;
            // Items with no recommended quantity (0 or less) are dropped before the supplier is chosen.
            suggestions.AddRange(page.Where(it => it.RecommendedQuantity > 0).Select(it => Suggestion(it, supplierId)));
            // The unfiltered page count is compared, so suggestions dropped for a non-positive
            // quantity don't end paging early.
            if (page.Count < Rows) break;
        }
        return suggestions;
    }

    public async Task<decimal> QuoteSalesOrderAsync(IAppContainer clients, int quoteId)
    {
        Response<GetResult<SalesOrderQuote>> quote = await clients
            .Resolve<ISalesOrderQuoteApiServiceAsyncClient>().GetSalesOrderQuoteAsync(
                new GetSalesOrderQuoteRequest { Id = quoteId });
        // The ?? covers both a missing quote and a null TotalAmount, and either one throws a
        // WarningException.
        return quote.UnwrapValue().GetValueOrDefault()?.TotalAmount
            ?? throw new WarningException(Texts.L("Tilbuddet findes ikke længere i Sapera."));
    }
}
