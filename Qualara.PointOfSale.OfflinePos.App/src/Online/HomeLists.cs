/*
 * Loads the four home-page lists from page queries filtered on the server, at most 100 rows each.
 * Each list is mapped to HomeListRow, sorted locally, and cached under "home_lists" with the tile
 * kind's name as its only key. ListAsync runs the query through the session, stores the result and
 * returns it. When offline it returns the stored list if one exists; otherwise the
 * OfflineException propagates to the caller. Known reads that cache without any network call.
 */
using System.Text.Json;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Die vier Listen der Startseite. Gefiltert wird serverseitig; die letzte Antwort wird
/// zwischengespeichert und offline gezeigt.
/// </summary>
public sealed class HomeLists
{
    readonly RegisterAccess _access;

    /// <summary>Zeilenzahl einer Liste.</summary>
    const int Rows = 100;

    public HomeLists(RegisterAccess access) => _access = access;

    public IReadOnlyList<HomeListRow>? Known(HomeTileKind kind)
    {
        // Returns null when the list for this kind has never been stored.
        var cached = _access.Cache.Get("home_lists", kind.ToString());
        return cached is null ? null : JsonSerializer.Deserialize<List<HomeListRow>>(cached.Payload, Json);
    }

    public async Task<IReadOnlyList<HomeListRow>> ListAsync(HomeTileKind kind)
    {
        try
        {
            // The lambda captures kind so that the session can call the private overload with its
            // clients.
            var rows = await _access.Session.CallAsync(clients => ListAsync(clients, kind), nameof(ListAsync));
            _access.Cache.Put("home_lists", kind.ToString(), JsonSerializer.Serialize(rows, Json));
            return rows;
        }
        catch (OfflineException) when (Known(kind) is { } known) { return known; }
    }

    async Task<IReadOnlyList<HomeListRow>> ListAsync(IAppContainer clients, HomeTileKind kind)
    {
        switch (kind)
        {
            case HomeTileKind.OrdersAtRisk:
                // Includes orders whose deadline was missed or whose promise falls soon. Rows are
                // sorted by promised date ascending, which places orders without a promised date
                // first. The row date is the last modification time.
                var orders = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrdersPageAsync(new GetSalesOrdersPageRequest
                {
                    Offset = 0, Count = Rows,
                    ReadinessStatuses = new List<SalesOrderReadinessStatusKind> { SalesOrderReadinessStatusKind.IsDeadlineMissed, SalesOrderReadinessStatusKind.IsPromisedSoon }.ToOptional<IList<SalesOrderReadinessStatusKind>>(),
                })).UnwrapValue();
                // PromisedCompletionDate: der dem Kunden zugesagte Termin.
                return orders.Entries.Select(it => new HomeListRow(it.Id, it.Identifier, it.Customer?.FullName, it.Subject, it.CreatedInfo?.ModifiedAt, it.PromisedCompletionDate, it.TotalAmount, null)).OrderBy(it => it.Due).ToList();

            case HomeTileKind.OpenQuotes:
                var quotes = (await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>().GetSalesOrderQuotesPageAsync(new GetSalesOrderQuotesPageRequest
                {
                    Offset = 0, Count = Rows,
                    SalesOrderQuoteStates = new List<SalesOrderQuoteState> { SalesOrderQuoteState.Draft }.ToOptional<IList<SalesOrderQuoteState>>(),
                })).UnwrapValue();
                // Covers draft quotes only. They have no due date and are sorted by last
                // modification, newest first.
                return quotes.Entries.Select(it => new HomeListRow(it.Id, it.Identifier, it.Customer?.FullName, it.Subject, it.CreatedInfo?.ModifiedAt, null, it.TotalAmount, null)).OrderByDescending(it => it.Date).ToList();

            case HomeTileKind.UnbookedInvoices:
                // Includes draft invoices and invoices whose booking failed, sorted by invoice
                // date, newest first.
                var invoices = (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoicesPageAsync(new GetInvoicesPageRequest
                {
                    Offset = 0, Count = Rows,
                    StatesToInclude = new List<InvoiceState> { InvoiceState.Draft, InvoiceState.BookingFailed }.ToOptional<IList<InvoiceState>>(),
                })).UnwrapValue();
                // Invoices whose booking failed are marked with "!" in State; other states leave it null.
                return invoices.Entries.Select(it => new HomeListRow(it.Id, it.Identifier, it.Customer?.FullName, it.Subject, it.InvoiceDate, it.PaymentDueDate, it.TotalAmount, it.State == InvoiceState.BookingFailed ? "!" : null)).OrderByDescending(it => it.Date).ToList();

            case HomeTileKind.PurchaseInvoicesToPay:
                // Includes booked purchase invoices and those with a payment in progress. The
                // open-ended range requires at least 0.01 still to pay. Each row shows the
                // remaining amount, uses the supplier's reference or else the subject, and is
                // sorted by payment date ascending.
                var bills = (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().GetPurchaseInvoicesPageAsync(new GetPurchaseInvoicesPageRequest
                {
                    Offset = 0, Count = Rows, PropertiesToLoad = PurchaseInvoiceProperties.Basic,
                    States = new List<PurchaseInvoiceState> { PurchaseInvoiceState.Booked, PurchaseInvoiceState.PaymentInProgress }.ToOptional<IList<PurchaseInvoiceState>>(),
                    RemainingFilter = new Range<decimal?>(0.01m, null).ToOptional(),
                })).UnwrapValue();
                return bills.Entries.Select(it => it.PurchaseInvoice).Select(it => new HomeListRow(it.Id, it.Identifier, it.Supplier?.FullName, it.SupplierReference ?? it.Subject, it.InvoiceDate, it.PaymentDate, it.RemainingAmount, null)).OrderBy(it => it.Due).ToList();

            // Any other kind yields an empty list, which ListAsync still caches like a real
            // result.
            default:
                return Array.Empty<HomeListRow>();
        }
    }

    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading for the cached payloads.
    /// </summary>
    static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
}
