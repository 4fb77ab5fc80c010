/*
 * Gathers everything that holds back or will add stock of one product into one sorted list of
 * StockReservation rows. All of it runs inside a single session call through the register access.
 * The three backend queries run one after another on clients resolved from that call. Each query
 * pages 100 entries at a time and stops early on a short page. Store names are looked up in the
 * snapshot catalog.
 */
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Container;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.Shared;

namespace Qualara.PointOfSale.OfflinePos.App.Online
{
    // Reservations and open purchases of a product, repacked into the shared reservation row:
    // up to three pages each of reserved stock entries, undelivered purchase order items and
    // purchase invoice items without an order reference. Stock reservations come first, then
    // the ordered items, each by date.
    public sealed class ProductReservations
    {
        private readonly RegisterAccess _access;
        private readonly SnapshotCatalog _catalog;

        public ProductReservations(RegisterAccess access, SnapshotCatalog catalog)
        {
            _access = access;
            _catalog = catalog;
        }

        /// <summary>
        /// Builds the rows for productId and then sorts them in one pass at the end. The bool
        /// passed first to each StockReservation is false for stock entries and true for order and
        /// invoice items.
        /// </summary>
        public async Task<IReadOnlyList<StockReservation>> LoadAsync(int productId)
        {
            return await _access.Session.CallAsync(async clients =>
            {
                var result = new List<StockReservation>();
                var stock = clients.Resolve<IStockEntryApiServiceAsyncClient>();
                // Reads at most three pages of 100, so at most 300 entries. Entries with a zero
                // reserved count are dropped after fetching, so a page can add fewer rows than it
                // read.
                for (var page = 0; page < 3; page++)
                {
                    var rows = (await stock.GetStockEntryPageAsync(new GetStockEntryPageRequest
                    {
                        ProductId = Optional.ToOptional(productId),
                        IsReservationOptions = Optional.ToOptional(BoolFilterOptions.Yes),
                        Offset = page * PageSize,
                        Count = PageSize
                    })).UnwrapValue();
                    // The source label is built from the entry's appendix source, and null type
                    // and identifier are passed on when the appendix or source is missing.
                    result.AddRange(rows.Entries
                        .Where(it => it.ReservedCount != 0)
                        .Select(it => new StockReservation(
                            false,
                            Store(it.OrganizationalUnitId),
                            ProductStockHistory.Source(it.Appendix?.Source?.SourceType, it.Appendix?.Source?.SourceIdentifier),
                            it.StockDate,
                            it.UpdatedAt,
                            it.ReservedCount,
                            null)));
                    // The short-page check counts fetched entries, not filtered rows. For example,
                    // a page of 40 ends the loop, while a full page of 100 leads to the next
                    // request at Offset 100, then 200.
                    if (rows.Entries.Count < PageSize) break;
                }

                var procurement = clients.Resolve<IPurchaseOrderApiServiceAsyncClient>();
                for (var page = 0; page < 3; page++)
                {
                    var rows = (await procurement.GetPurchaseOrderItemPageAsync(new GetPurchaseOrderItemPageRequest
                    {
                        ProductIds = Optional.ToOptional((IList<int>)new List<int> { productId }),
                        IsDeliveredOptions = Optional.ToOptional(BoolFilterOptions.No),
                        PurchaseOrderStates = Optional.ToOptional<IList<PurchaseOrderState>>(new List<PurchaseOrderState> { PurchaseOrderState.Ordered }),
                        Offset = page * PageSize,
                        Count = PageSize
                    })).UnwrapValue();
                    // Open quantity is ordered minus delivered, so 10 ordered and 4 delivered
                    // gives a row of 6. Fully delivered items give 0 and are skipped. A missing
                    // purchase order falls back to unit id 0 for the store name, and Trim strips
                    // whitespace around the formatted label.
                    result.AddRange(rows.Entries
                        .Where(it => it.Quantity - it.DeliveredQuantity != 0)
                        .Select(it => new StockReservation(
                            true,
                            Store(it.PurchaseOrder?.OrganizationalUnitId ?? 0),
                            Texts.LF("Indkøbsordre {0}", it.PurchaseOrder?.Identifier).Trim(),
                            it.PurchaseOrder?.OrderedDate,
                            it.PurchaseOrder?.UpdatedInfo?.ModifiedAt,
                            it.Quantity - it.DeliveredQuantity,
                            it.ExpectedDeliveryDate)));
                    if (rows.Entries.Count < PageSize) break;
                }

                var invoices = clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>();
                for (var page = 0; page < 3; page++)
                {
                    // Requests only invoice items without a purchase order item reference, which
                    // keeps items linked to an order out of this group. Draft, incoming and
                    // processed invoices all count.
                    var rows = (await invoices.GetPurchaseInvoiceItemPageAsync(new GetPurchaseInvoiceItemPageRequest
                    {
                        ProductIds = Optional.ToOptional((IList<int>)new List<int> { productId }),
                        HasPurchaseOrderItemReferenceOptions = Optional.ToOptional(BoolFilterOptions.No),
                        PurchaseInvoiceStates = Optional.ToOptional<IList<PurchaseInvoiceState>>(
                        new List<PurchaseInvoiceState> { PurchaseInvoiceState.Incoming, PurchaseInvoiceState.Processed, PurchaseInvoiceState.Draft }),
                        Offset = page * PageSize,
                        Count = PageSize
                    })).UnwrapValue();
                    result.AddRange(rows.Entries
                        .Where(it => it.Quantity != 0)
                        .Select(it => new StockReservation(
                            true,
                            Store(it.PurchaseInvoice?.OrganizationalUnitId ?? 0),
                            Texts.LF("Købsfaktura {0}", it.PurchaseInvoice?.Identifier).Trim(),
                            it.PurchaseInvoice?.InvoiceDate,
                            it.PurchaseInvoice?.UpdatedInfo?.ModifiedAt,
                            it.Quantity,
                            null)));
                    if (rows.Entries.Count < PageSize) break;
                }

                // Sorting by the bool puts false first, so stock rows come before ordered rows.
                // Rows without a date sort as DateTimeOffset.MinValue, ahead of every dated row in
                // their group.
                return (IReadOnlyList<StockReservation>)result.OrderBy(it => it.IsOrdered).ThenBy(it => it.Date ?? DateTimeOffset.MinValue).ToList();
            }, nameof(LoadAsync));
        }

        /// <summary>
        /// Falls back to the unit id in invariant culture when the catalog has no name, so unit 12
        /// without a name shows as "12".
        /// </summary>
        private string Store(int organizationalUnitId)
            => _catalog.StoreName(organizationalUnitId) ?? organizationalUnitId.ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Used as both Count and the Offset step in all three loops.
        /// </summary>
        private const int PageSize = 100;
        private const int MaxPages = 3;
    }
}
