/*
 * Builds the home-screen counters by querying back-end service clients for each tile kind, and
 * keeps the last result of each as JSON in the register's cache so it can be shown offline. The
 * public FetchAsync runs the per-kind query through the session. If the device is offline, it
 * returns the cached tile, or null if there is none. If the back end refuses access, it builds a
 * hidden tile instead. Every fetched or hidden tile overwrites the cache entry that Known reads.
 * Each tile carries a count, an amount, a detail string and a tone of "ok", "warn", "bad" or
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.Web.ServiceClients;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One counter on the mobile home screen (misavia-340).
/// </summary>
public sealed record HomeTile(
    HomeTileKind Kind,
    int? Count,
    decimal? Amount,
    string? Detail,
    string? Tone,
    DateTimeOffset At,
    bool IsHidden = false);

/// <summary>
/// The role's <b>counters</b> (misavia-340): the numbers somebody on the till needs before the first
/// sale of the day.
/// </summary>
public sealed class HomeTiles
{
    /// <summary>Rows read for the counters that sum up a page of entries.</summary>
    private const int AmountRows = 100;

    /// <summary>
    /// The cache kind shared by all tiles; Key then separates one tile from another within it.
    /// </summary>
    private const string ReportKind = "home_tiles";

    /// <summary>
    /// The same options serialize and deserialize, so cached payloads round-trip with web
    /// (camelCase, case-insensitive) property names.
    /// </summary>
    private static readonly System.Text.Json.JsonSerializerOptions Json =
        new(System.Text.Json.JsonSerializerDefaults.Web);

    /// <summary>
    /// Used to format the budget amount with "N0", so 12345.6 becomes "12.346": rounded, with a
    /// period as the thousands separator.
    /// </summary>
    private static readonly CultureInfo Danish = new("da-DK");

    private readonly RegisterAccess access;
    private readonly SnapshotCatalog catalog;
    private readonly TimeProvider time;

    public HomeTiles(RegisterAccess access, SnapshotCatalog catalog, TimeProvider time)
    {
        this.access = access;
        this.catalog = catalog;
        this.time = time;
    }

    /// <summary>Every counter the home screen offers, in the order it shows them.</summary>
    public static IReadOnlyList<HomeTileKind> All { get; } = Enum.GetValues<HomeTileKind>();

    /// <summary>The counter as it was, offline included; <c>null</c> if this device never
    /// fetched it.</summary>
    public HomeTile? Known(HomeTileKind kind)
        => access.Cache.Get(ReportKind, Key(kind)) is { } cached
            ? System.Text.Json.JsonSerializer.Deserialize<HomeTile>(cached.Payload, Json)
            : null;

    /// <summary>Reads the counter. Requires the network; the last one seen, or <c>null</c>, if not.</summary>
    public async Task<HomeTile?> FetchAsync(HomeTileKind kind)
    {
        // Assigned either by the call or by the refusal handler; the offline path returns before
        // the cache is touched.
        HomeTile tile;

        try
        {
            tile = await access.Session.CallAsync(clients => FetchAsync(clients, kind), nameof(FetchAsync));
        }
        catch (OfflineException)
        {
            // Reading the cache here does not rewrite it, so the returned tile keeps the At of its
            // last real fetch.
            return Known(kind);
        }
        catch (MisaviaRefusedException ex) when (ex.IsAccessDenied || IsNotAllowed(ex))
        {
            // A counter this register may not see is hidden rather than shown as an error.
            tile = new HomeTile(kind, null, null, null, "", time.GetLocalNow(), IsHidden: true);
        }

        // Hidden tiles are cached too, so Known keeps them hidden while offline.
        access.Cache.Put(ReportKind, Key(kind), System.Text.Json.JsonSerializer.Serialize(tile, Json));

        return tile;
    }

    /// <summary>
    /// Whether the back end's refusal says the register lacks the permission or the feature the
    /// counter needs.
    /// </summary>
    private static bool IsNotAllowed(Exception e)
        => e.Message.Contains("ermission", StringComparison.OrdinalIgnoreCase)
            || e.Message.Contains("Forbidden", StringComparison.OrdinalIgnoreCase)
            || e.Message.Contains("feature", StringComparison.OrdinalIgnoreCase)
            || e.Message.Contains("adgang", StringComparison.OrdinalIgnoreCase)
            || e.Message.Contains("403", StringComparison.Ordinal);

    private async Task<HomeTile> FetchAsync(Qualara.Core.Container.IAppContainer clients, HomeTileKind kind)
    {
        int org = access.OrganizationalUnitId;
        // Local time is used for the budget date, the afternoon check, due-date comparisons and
        // the tile's At stamp.
        DateTimeOffset now = time.GetLocalNow();

        switch (kind)
        {
            case HomeTileKind.RevenueBudget:
            {
                // Budgets are asked for the catalog's stock unit, falling back to the register's
                // own organizational unit when the catalog has none.
                var api = clients.Resolve<IRevenueBudgetApiServiceAsyncClient>().GetRevenueBudgetSummaryAsync(
                new GetRevenueBudgetSummaryRequest
                {
                    Date = now.Date,
                    StockOuIds = [catalog.StockOrganizationalUnitId ?? org],
                    RevenueSources = RevenueSources.PosSale | RevenueSources.Invoice,
                });

                var summary = (await api).UnwrapValue();

                // Null when the summary has no value or no current-day item; the zero branch below
                // then shows an amount of 0.
                var day = summary.GetValueOrDefault()?.CurrentDaySummaryItem;

                // A full tile is built only when budget or actual is nonzero. Math.Round rounds
                // halves to even, so an index of 72.5 gives a count of 72. That tile's tone is
                // "warn" at 16:00 and empty at 14:00.
                return day is { } && (day.BudgetAmount != 0 || day.ActualAmount != 0)
                    ? new HomeTile(kind, day.Index is { } i ? (int)Math.Round(i) : null,
                        day.ActualAmount, day.BudgetAmount.ToString("N0", Danish),
                        day.Index is { } p && p < 80 && now.Hour >= 15 ? "warn" : "", now)
                    : new HomeTile(kind, null, day?.ActualAmount ?? 0m, null, "", now);
            }
            case HomeTileKind.OrdersAtRisk:
            {
                var s = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>()
                    .GetSalesOrdersReadinessStatisticsAsync(new GetSalesOrdersReadinessStatisticsRequest())).UnwrapValue();

                // For example, 2 missed and 3 soon gives a count of 5, detail "2|3" and tone
                // "bad".
                int n = s.DeadlineMissedCount + s.PromisedSoonCount;

                return new HomeTile(kind, n, null,
                    $"{s.DeadlineMissedCount}|{s.PromisedSoonCount}",
                    s.DeadlineMissedCount > 0 ? "bad" : n > 0 ? "warn" : "ok", now);
            }
            case HomeTileKind.OpenQuotes:
            {
                var page = (await clients.Resolve<ISalesOrderQuoteApiServiceAsyncClient>().GetSalesOrderQuotesPageAsync(
                new GetSalesOrderQuotesPageRequest
                {
                    Offset = 0,
                    Count = AmountRows,
                    IncludeOverallEntryCount = true,
                    SalesOrderQuoteStates = new List<SalesOrderQuoteState> { SalesOrderQuoteState.Draft }.ToOptionalIList(),
                })).UnwrapValue();

                // The count prefers the back end's overall total, but the amount sums only the
                // loaded page. With 250 drafts, the count is 250 while the amount covers just the
                // first 100.
                return new HomeTile(kind, page.OverallEntryCount ?? page.Entries.Count,
                    page.Entries.Sum(it => it.TotalAmount), null, "", now);
            }
            case HomeTileKind.UnbookedInvoices:
            {
                var to = (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoicesCountAsync(
                new GetInvoicesCountRequest
                {
                    Filter = new InvoicesFilter
                    {
                        StatesToInclude = new List<InvoiceState> { InvoiceState.Draft, InvoiceState.BookingFailed }.ToOptionalIList(),
                    },
                })).UnwrapValue().GetValueOrDefault();

                // The tone is "warn" as soon as any draft or booking-failed invoice is counted.
                return new HomeTile(kind, to, null, null, to > 0 ? "warn" : "ok", now);
            }
            case HomeTileKind.PurchaseInvoicesToPay:
            {
                var page = (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().GetPurchaseInvoicesPageAsync(
                new GetPurchaseInvoicesPageRequest
                {
                    Offset = 0,
                    Count = AmountRows,
                    IncludeOverallEntryCount = true,
                    PropertiesToLoad = PurchaseInvoiceProperties.Basic,
                    States = new List<PurchaseInvoiceState> { PurchaseInvoiceState.Booked, PurchaseInvoiceState.PaymentInProgress }.ToOptionalIList(),
                    RemainingFilter = new Qualara.Core.Contract.Api.Range<decimal?>(0.01m, null).ToOptional(),
                })).UnwrapValue();

                // Only the remaining-amount filter above limits entries to invoices still owing at
                // least 0.01.
                var invoices = page.Entries.Select(it => it.PurchaseInvoice).ToList();

                // Overdue and soon are counted over the loaded page only, not the overall total.
                int overdue = invoices.Count(it => it.PaymentDate is { } d && d.Date < now.Date);
                // The window includes both ends: today and the day seven days ahead both count as
                // soon.
                int soon = invoices.Count(it => it.PaymentDate is { } d && d.Date >= now.Date && d.Date <= now.Date.AddDays(7));

                return new HomeTile(kind, page.OverallEntryCount ?? invoices.Count, invoices.Sum(it => it.RemainingAmount),
                    $"{overdue}|{soon}", overdue > 0 ? "bad" : soon > 0 ? "warn" : "ok", now);
            }
            case HomeTileKind.UnsettledCustomers:
            case HomeTileKind.UnsettledSuppliers:
            {
                // Customers map to debtor entries and suppliers to creditor entries; the rest of
                // the path is shared.
                var kinded = kind == HomeTileKind.UnsettledCustomers ? EntryKind.Debtor : EntryKind.Creditor;
                var list = await Settlements.SettleableAsync(clients, kinded, org);
                // The count is distinct actors while the amount sums every entry, so three entries
                // for two customers give a count of 2.
                int actors = list.Select(it => it.ActorId).Distinct().Count();

                return new HomeTile(kind, actors, list.Sum(it => it.UnsettledAmount), null,
                    actors > 0 ? "warn" : "ok", now);
            }
            default:
                // Reached only for an enum value without a case above; the call throws instead of
                // returning a tile.
                throw ExhaustiveMatch.Failed(kind);
        }
    }

    /// <summary>
    /// The key is the enum member's name, so renaming a member leaves its earlier cached tile
    /// unreachable.
    /// </summary>
    private static string Key(HomeTileKind kind) => $"{kind}";
}
