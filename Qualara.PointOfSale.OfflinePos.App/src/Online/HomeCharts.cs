/*
 * Builds the home-page revenue chart: a daily revenue summary for each of the last 14 days, plus
 * month-to-date and year-to-date totals taken from today's response. Results are cached under
 * "home_charts" with keys prefixed by the register's organizational unit. The public FetchAsync
 * runs the private overload through the session and stores the whole result. When offline it falls
 * back to that stored result through Known, and on an access-denied refusal it returns null. Each
 * past day is cached separately and reused, so a refresh usually queries only today and any past
 * day not yet cached.
 */
using System.Globalization;
using System.Text.Json;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Budget.Models;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Das Umsatzdiagramm der Startseite: die letzten 14 Tage sowie Monat und Jahr bis heute, jeweils mit
/// Budget und Vorjahreswert. Die Daten werden zwischengespeichert und offline aus dem Speicher gezeigt.
/// </summary>
public sealed class HomeCharts
{
    /// <summary>Tage in der Kurve; heute ganz rechts.</summary>
    public const int Days = 14;

    readonly RegisterAccess _access;
    readonly SnapshotCatalog _catalog;
    readonly TimeProvider _time;

    public HomeCharts(RegisterAccess access, SnapshotCatalog catalog, TimeProvider time)
    {
        _access = access;
        _catalog = catalog;
        _time = time;
    }

    public HomeChartData? Known()
    {
        // Reads only the combined result stored by the last successful fetch; null when nothing
        // has been stored yet.
        var cached = _access.Cache.Get("home_charts", Key("all"));
        return cached is null ? null : JsonSerializer.Deserialize<HomeChartData>(cached.Payload, Json);
    }

    public async Task<HomeChartData?> FetchAsync()
    {
        try
        {
            // The method group resolves to the private overload taking IAppContainer, which the
            // session invokes with its clients.
            var fresh = await _access.Session.CallAsync(FetchAsync, nameof(FetchAsync));
            _access.Cache.Put("home_charts", Key("all"), JsonSerializer.Serialize(fresh, Json));
            return fresh;
        }
        catch (OfflineException) { return Known(); }
        catch (MisaviaRefusedException ex) when (ex.IsAccessDenied) { return null; }
    }

    async Task<HomeChartData> FetchAsync(IAppContainer clients)
    {
        var budget = clients.Resolve<IRevenueBudgetApiServiceAsyncClient>();
        var now = _time.GetLocalNow();
        var today = DateOnly.FromDateTime(now.Date);

        // Index 0 is the oldest day and Days - 1 is today; the parallel tasks each write only
        // their own slot.
        var days = new RevenueDay[Days];
        BudgetSummary? todays = null;
        await Task.WhenAll(Enumerable.Range(0, Days).Select(async index =>
        {
            // With Days = 14, index 0 gives today minus 13 days and index 13 gives today.
            var date = today.AddDays(index - Days + 1);
            // Vergangene Tage aendern sich nicht mehr und kommen aus dem Zwischenspeicher.
            if (date < today && _access.Cache.Get("home_charts", Key(date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))) is { } cached
                && JsonSerializer.Deserialize<RevenueDay>(cached.Payload, Json) is { } known)
                { days[index] = known; return; }

            // The day is requested from local midnight at the current UTC offset, for the
            // catalog's stock unit or, if that is null, the register's own unit.
            var response = (await budget.GetRevenueBudgetSummaryAsync(new GetRevenueBudgetSummaryRequest { Date = new DateTimeOffset(date.ToDateTime(TimeOnly.MinValue), now.Offset), StockOuIds = [_catalog.StockOrganizationalUnitId ?? _access.OrganizationalUnitId], RevenueSources = RevenueSources.PosSale })).UnwrapValue();
            var outcome = response.GetValueOrDefault();
            var item = outcome?.CurrentDaySummaryItem;
            // A missing summary item yields zeros rather than leaving a gap in the curve.
            days[index] = new RevenueDay(date, item?.ActualAmount ?? 0, item?.BudgetAmount ?? 0, item?.PreviousIntervalActualAmount ?? 0);
            // Only past days are cached, since today's figures still change; today's full outcome
            // is kept because it also carries the month and year totals.
            if (date < today) _access.Cache.Put("home_charts", Key(date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)), JsonSerializer.Serialize(days[index], Json));
            else todays = outcome;
        }));

        // If today's response lacks the month or year items, those periods are null.
        return new HomeChartData(days, Period(todays?.MonthToCurrentDaySummaryItem?.Value), Period(todays?.YearToCurrentDaySummaryItem?.Value), now);
    }

    static RevenuePeriod? Period(BudgetSummaryItem? item) =>
        item is null ? null : new RevenuePeriod(item.ActualAmount, item.BudgetAmount, item.PreviousIntervalActualAmount, item.DgInPercent);

    /// <summary>
    /// The organizational-unit prefix keeps the caches of different units apart; the part is either
    /// "all" or a day formatted as yyyy-MM-dd.
    /// </summary>
    string Key(string part) => $"{_access.OrganizationalUnitId}_{part}";
    static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
}
