using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.App.Sales;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>An order that has not been handed over yet.</summary>
/// <param name="Lines">Every product line of the sale with its reserved line instance.</param>
/// <param name="Problems">Human readable reasons.</param>
public sealed record Reservation(
    int SaleId,
    string Identifier,
    CustomerInfo Customer,
    IReadOnlyList<(CatalogProduct Product, decimal Quantity, decimal UnitPricePaid, LineInstance Instance)> Lines,
    IReadOnlyList<string> Problems);

/// <summary>One "periode | faktisk | budget | indeks | fg året før | dg" row — the overview's own table.</summary>
public sealed record BudgetRow(string Period, decimal Actual, decimal Budget, decimal? Index, decimal PreviousYear, decimal Dg);

/// <summary>Revenue budget and actuals for the register's organizational unit, with or without invoices; falls back to the cached overview when offline.</summary>
public sealed class RevenueBudget
{
    private readonly RegisterAccess access;
    private readonly TimeProvider time;
    private static readonly System.Text.Json.JsonSerializerOptions Json = new(System.Text.Json.JsonSerializerDefaults.Web);

    public RevenueBudget(RegisterAccess access, TimeProvider time) { this.access = access; this.time = time; }

    public BudgetOverview? Known(bool withInvoices, DateOnly date)
    {
        // Returns null when nothing was cached for this date and revenue source.
        CachedPayload? hit = access.Cache.Get("revenue_budget", Key(withInvoices, date));
        return hit is null ? null : JsonSerializer.Deserialize<BudgetOverview>(hit.Payload, Json);
    }

    public async Task<BudgetOverview?> FetchAsync(bool withInvoices, DateOnly date)
    {
        try
        {
            // The request date is local midnight with that day's own UTC offset, so a daylight
            // saving change does not move it to the previous day.
            Core.Contract.Budget.Models.BudgetSummary? summary = await access.Session.CallAsync(
                async clients => (await clients.Resolve<Web.ServiceClients.IRevenueBudgetApiServiceAsyncClient>()
                    .GetRevenueBudgetSummaryAsync(new Web.ServiceClients.GetRevenueBudgetSummaryRequest
                    {
                        Date = new DateTimeOffset(date.ToDateTime(TimeOnly.MinValue), TimeZoneInfo.Local.GetUtcOffset(date.ToDateTime(TimeOnly.MinValue))),
                        StockOuIds = [access.OrganizationalUnitId],
                        RevenueSources = withInvoices ? Web.ServiceClients.RevenueSources.PosSale | Web.ServiceClients.RevenueSources.Invoice : Web.ServiceClients.RevenueSources.PosSale,
                    })).UnwrapValue().GetValueOrDefault(), "FetchAsync");
            // A missing summary returns null without touching the cache, so an older cached
            // overview stays in place.
            if (summary is null) return null;

            // The day row always comes first; it is labelled as today only when the requested date
            // equals the local date.
            List<BudgetRow> rows =
            [
                Row(date == DateOnly.FromDateTime(time.GetLocalNow().Date) ? Texts.L("I dag") : Texts.L("Dagen"), summary.CurrentDaySummaryItem),
            ];
            // Month and year rows are added only when the server sent them, so the table may hold
            // one, two or three rows.
            if (summary.MonthToCurrentDaySummaryItem?.Value is { } mtd) rows.Add(Row(Texts.L("Måned til dato"), mtd));
            if (summary.YearToCurrentDaySummaryItem?.Value is { } ytd) rows.Add(Row(Texts.L("År til dato"), ytd));

            // The overview stores the local fetch time, so a cached copy shown offline can say how
            // old its figures are.
            BudgetOverview fresh = new(summary.Date, summary.PreviousYearDate, rows, time.GetLocalNow());
            // Only a fully built overview is cached, replacing any earlier one for the same key.
            access.Cache.Put("revenue_budget", Key(withInvoices, date), JsonSerializer.Serialize(fresh, Json));
            return fresh;
        }
        catch (OfflineException) { return Known(withInvoices, date); }
    }

    private static BudgetRow Row(string period, Core.Contract.Budget.Models.BudgetSummaryItem item)
        => new(period, item.ActualAmount, item.BudgetAmount, item.Index, item.PreviousIntervalActualAmount, item.DgInPercent);

    /// <summary>
    /// Cache key keeps each date and revenue source apart, e.g. "pos_invoice_2024-03-05" against
    /// "pos_2024-03-05"; changing the format orphans every cached overview.
    /// </summary>
    private static string Key(bool withInvoices, DateOnly date) => $"{(withInvoices ? "pos_invoice" : "pos")}_{date:yyyy-MM-dd}";
}

/// <summary>One sale with its lines and payments — what the sale detail shows.</summary>
/// <param name="Lines">Every article line with its returnable quantity.</param>
/// <param name="Payments">Name and total of each payment.</param>
public sealed record SaleDetail(
    SaleSummary Summary,
    IReadOnlyList<SaleDetailLine> Lines,
    IReadOnlyList<(string Name, decimal Amount)> Payments);

/// <param name="SaperaSaleItemId">Sapera's sale item id, where known.</param>
public sealed record SaleDetailLine(
    int ProductId,
    int? VariantId,
    string Name,
    decimal Quantity,
    decimal Returned,
    decimal UnitPricePaid,
    int? SaperaSaleItemId,
    bool IsKnownHere)
{
    /// <summary>What the customer can still give back of this line, never below zero.</summary>
    public decimal Returnable => Math.Max(0m, Quantity - Returned);
}
