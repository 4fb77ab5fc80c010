/*
 * Fetches one chosen kind of backoffice document for a single item through the register's online
 * session and reduces each entry to a flat ProductDocument row. ListAsync picks one of four page
 * services by kind and asks it for the first page, filtered by the item's id. It then maps the
 * kind-specific entries to the common fields and sorts the rows by date. State names come from
 * shared state tables, from Documents.PurchaseStateName, or from the private
 * PurchaseOrderStateName mapping.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

/// <summary>One backoffice document — a read-only summary row. The date is the document's creation
/// date, unless the document carries a separate invoice date (<see cref="ProductDocumentKind.Invoices"/>
/// and <see cref="ProductDocumentKind.PurchaseInvoices"/>).</summary>
public sealed record ProductDocument(int Id, string Identifier, DateTimeOffset? Date, string? Party, string? State, decimal Total);

/// <summary>Lists the backoffice documents of an item — sales orders, invoices, purchase orders or
/// purchase invoices — online-only, filtered to documents that use <paramref name="productId"/>.
/// Read-only: nothing is pushed to or written to the offline store.</summary>
public sealed class ProductDocuments
{
    /// <summary>
    /// Supplies the session whose CallAsync runs the query body with a client resolver; every
    /// service call in ListAsync goes through it.
    /// </summary>
    private readonly RegisterAccess access;

    /// <summary>
    /// Page size sent with each request at offset 0, so at most 100 documents per kind come back
    /// and entries past the first page are never fetched.
    /// </summary>
    private const int MaxListed = 100;

    public ProductDocuments(RegisterAccess access) => this.access = access;

    /// <summary>The newest <see cref="MaxListed"/> documents of the item, of the given kind.
    /// Each kind is a page query filtered by the item's id.</summary>
    public async Task<IReadOnlyList<ProductDocument>> ListAsync(ProductDocumentKind kind, int productId) =>
        await access.Session.CallAsync(async (clients) =>
        {
            // A one-element id list, wrapped with ToOptional, serves as the ProductIds filter in
            // each of the four requests.
            IList<int> productIds = new List<int> { productId };
            List<ProductDocument> items;
            switch (kind)
            {
                case ProductDocumentKind.SalesOrders:
                    {
                        var page = (await clients.Resolve<Qualara.Financial.Web.ServiceClients.ISalesOrderApiServiceAsyncClient>()
                            .GetSalesOrdersPageAsync(new Qualara.Financial.Web.ServiceClients.GetSalesOrdersPageRequest
                            {
                                Offset = 0,
                                Count = MaxListed,
                                ProductIds = productIds.ToOptional()
                            })).UnwrapValue();
                        // Sales orders have no invoice date, so the row date is
                        // CreatedInfo.ModifiedAt, or null when CreatedInfo is missing. The state
                        // name is found by comparing the enum's integer value with
                        // SalesOrders.States. A state with no match in that table falls back to
                        // the enum member's name.
                        items = page.Entries.Select(it => new ProductDocument(
                            it.Id,
                            it.Identifier,
                            it.CreatedInfo?.ModifiedAt,
                            it.Customer?.FullName,
                            SalesOrders.States.FirstOrDefault(state => state.State == (int)it.State)?.Name ?? it.State.ToString(),
                            it.TotalAmount)).ToList();
                        break;
                    }
                case ProductDocumentKind.Invoices:
                    {
                        var page = (await clients.Resolve<Qualara.Financial.Web.ServiceClients.IInvoiceApiServiceAsyncClient>()
                            .GetInvoicesPageAsync(new Qualara.Financial.Web.ServiceClients.GetInvoicesPageRequest
                            {
                                Offset = 0,
                                Count = MaxListed,
                                ProductIds = productIds.ToOptional()
                            })).UnwrapValue();
                        // Invoices prefer InvoiceDate. An invoice with no InvoiceDate takes
                        // CreatedInfo.ModifiedAt, and with neither the row date stays null. The
                        // party is the customer, as for sales orders.
                        items = page.Entries.Select(it => new ProductDocument(
                            it.Id,
                            it.Identifier,
                            it.InvoiceDate ?? it.CreatedInfo?.ModifiedAt,
                            it.Customer?.FullName,
                            Invoices.States.FirstOrDefault(state => state.State == (int)it.State)?.Name ?? it.State.ToString(),
                            it.TotalAmount)).ToList();
                        break;
                    }
                case ProductDocumentKind.PurchaseOrders:
                    {
                        var page = (await clients.Resolve<Qualara.Financial.Web.ServiceClients.IPurchaseOrderApiServiceAsyncClient>()
                            .GetPurchaseOrdersPageAsync(new Qualara.Financial.Web.ServiceClients.GetPurchaseOrdersPageRequest
                            {
                                Offset = 0,
                                Count = MaxListed,
                                ProductIds = productIds.ToOptional()
                            })).UnwrapValue();
                        // Purchase orders name the supplier as party and map their state through
                        // PurchaseOrderStateName below rather than through a state table.
                        items = page.Entries.Select(it => new ProductDocument(
                            it.Id,
                            it.Identifier,
                            it.CreatedInfo?.ModifiedAt,
                            it.Supplier?.FullName,
                            PurchaseOrderStateName(it.State),
                            it.TotalAmount)).ToList();
                        break;
                    }
                case ProductDocumentKind.PurchaseInvoices:
                    {
                        // Requests only the Basic property set. Each page entry wraps the invoice,
                        // which the first Select unwraps before the row is built.
                        var page = (await clients.Resolve<Qualara.Financial.Web.ServiceClients.IPurchaseInvoiceApiServiceAsyncClient>()
                            .GetPurchaseInvoicesPageAsync(new Qualara.Financial.Web.ServiceClients.GetPurchaseInvoicesPageRequest
                            {
                                Offset = 0,
                                Count = MaxListed,
                                ProductIds = productIds.ToOptional(),
                                PropertiesToLoad = Qualara.Financial.Web.ServiceClients.PurchaseInvoiceProperties.Basic
                            })).UnwrapValue();
                        items = page.Entries.Select(it => it.PurchaseInvoice).Select(it => new ProductDocument(
                            it.Id,
                            it.Identifier,
                            it.InvoiceDate ?? it.CreatedInfo?.ModifiedAt,
                            it.Supplier?.FullName,
                            Documents.PurchaseStateName(it.State),
                            it.TotalAmount)).ToList();
                        break;
                    }
                default:
                    // Reached only for a kind value outside the four handled cases, such as an
                    // integer cast to the enum; it throws instead of returning an empty list.
                    throw ExhaustiveMatching.ExhaustiveMatch.Failed(kind);
            }
            // Sorting covers only the fetched page. Null dates compare lower than any date, so in
            // descending order rows without a date end up last. Rows with equal dates keep the
            // service's order because the sort is stable. The cast makes the lambda's result match
            // ListAsync's return type.
            return (IReadOnlyList<ProductDocument>)items.OrderByDescending(it => it.Date).ToList();
        });

    /// <summary>The localized purchase-order state name.</summary>
    private static string PurchaseOrderStateName(Qualara.Financial.Web.ServiceClients.PurchaseOrderState state) => Texts.L(state switch
    {
        Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Draft => "Kladde",
        Qualara.Financial.Web.ServiceClients.PurchaseOrderState.PendingApproval => "Afventer godkendelse",
        Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Ordered => "Bestilt",
        Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Completed => "Afsluttet",
        Qualara.Financial.Web.ServiceClients.PurchaseOrderState.Discarded => "Kasseret",
        _ => state.ToString(),
    });
}
