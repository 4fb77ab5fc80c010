/*
 * Looks up purchase and cost data for one product id through service clients resolved from the
 * model controller on each call. Adjustments and deliveries are read in pages of LookupPageSize
 * until a short page, while the invoice check asks for a single row and the ordered quantity is
 * one call. OpenIncoming combines the delivery, invoice and order results into one recommendation.
 * ExplainError builds an explanation that carries only the identifier and the error.
 */
using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Ai.StockValue;

public sealed partial class StockValueAnalysis
{
    /// <summary>
    /// Each paged loop stops on a page with fewer entries than this.
    /// </summary>
    private const int LookupPageSize = 100;

    /// <summary>An explanation that carries only the identifier and the error.</summary>
    private static StockDiscrepancyExplanation ExplainError(string identifier, string error) =>
        new(identifier, null, 0, null, null, null, null, 0, 0, 0, 0, 0, 0, null, 0, false,
            Array.Empty<StockLocationBreakdown>(), Array.Empty<StockMovementRow>(), Array.Empty<string>(), false,
            Array.Empty<CostPriceAdjustmentRow>(), false, false, 0, false, null, "", error);

    /// <summary>The cost-price adjustments the system wrote on the product's entries, limited to the given entries.</summary>
    private List<CostPriceAdjustmentRow> FetchCostPriceAdjustments(int productId, IEnumerable<StockEntry> entries, string? location)
    {
        // Adjustments are requested for the whole product and filtered locally against these entry
        // ids.
        var entryIds = entries.Select(e => e.Id).ToHashSet();
        var client = _modelController.Resolve<IStockAdjustmentsApiServiceClient>();
        var rows = new List<CostPriceAdjustmentRow>();
        for (var offset = 0; ; offset += LookupPageSize)
        {
            var page = client.GetStockEntryCostPriceAdjustmentPage(new GetStockEntryCostPriceAdjustmentPageRequest
            {
                ProductId = productId.ToOptional(),
                Offset = offset,
                Count = LookupPageSize
            }).UnwrapValue().Entries;
            // Only adjustments on the given entries are kept, with the creation date formatted as
            // yyyy-MM-dd.
            rows.AddRange(page.Where(it => entryIds.Contains(it.Adjustment.StockEntryId)).Select(it => new CostPriceAdjustmentRow(
                it.Adjustment.CreatedAt.ToString("yyyy-MM-dd"), it.Adjustment.StockEntryId, it.Adjustment.CostPriceBefore, it.Adjustment.CostPriceAfter)));
            if (page.Count < LookupPageSize)
                return rows;
        }
    }

    /// <summary>The product's quantity on purchase deliveries that are not in stock yet (draft or processed).</summary>
    private decimal GetOpenIncomingDeliveryQuantity(int productId)
    {
        var client = _modelController.Resolve<IPurchaseDeliveryApiServiceClient>();
        var quantity = 0m;
        for (var offset = 0; ; offset += LookupPageSize)
        {
            // Only draft and processed deliveries are requested, with their items loaded.
            var page = client.GetPurchaseDeliveriesPage(new GetPurchaseDeliveriesPageRequest
            {
                ProductIds = Optional.ToOptionalIList(new List<int> { productId }),
                States = Optional.ToOptionalIList(new List<PurchaseDeliveryState> { PurchaseDeliveryState.Draft, PurchaseDeliveryState.Processed }),
                PropertiesToLoad = PurchaseDeliveryProperties.Items,
                Offset = offset,
                Count = LookupPageSize
            }).UnwrapValue().Entries;
            // A delivery can hold other products, so only this product's items count, and a null
            // quantity counts as 0. Items of 3 and 2 across pages sum to 5.
            quantity += page.SelectMany(it => it.PurchaseDeliveryItems)
                .Where(it => it.InventoryItemData?.ProductId == productId).Sum(it => it.Quantity ?? 0);
            if (page.Count < LookupPageSize)
                return quantity;
        }
    }

    /// <summary>Whether an incoming, draft or processed purchase invoice (not yet booked into stock) holds the product.</summary>
    private bool HasOpenIncomingInvoice(int productId)
    {
        // One entry answers whether any such invoice exists, so Count is 1 and there is no paging.
        return _modelController.Resolve<IPurchaseInvoiceApiServiceClient>().GetPurchaseInvoicesPage(new GetPurchaseInvoicesPageRequest
        {
            ProductIds = Optional.ToOptionalIList(new List<int> { productId }),
            States = Optional.ToOptionalIList(new List<PurchaseInvoiceState> { PurchaseInvoiceState.Incoming, PurchaseInvoiceState.Draft, PurchaseInvoiceState.Processed }),
            PropertiesToLoad = PurchaseInvoiceProperties.Basic,
            SortInfo = new List<PurchaseInvoiceSortInfo>(),
            Offset = 0,
            Count = 1
        }).UnwrapValue().Entries.Count > 0;
    }

    /// <summary>The product's quantity on purchase orders that is ordered but not delivered yet.</summary>
    private decimal GetOpenOrderedNotInStockQuantity(int productId)
    {
        // Failed results are dropped from the sum, so a failed lookup reads as zero ordered.
        return _modelController.Resolve<IFinancialProductApiServiceClient>().GetProductUpcomingDeliveryInfos(new GetProductUpcomingDeliveryInfosRequest
        {
            ProductIds = new List<int> { productId }
        }).UnwrapValue().Where(it => it.IsSuccess()).Sum(it => it.UnwrapValue().OrderedCount);
    }
}
