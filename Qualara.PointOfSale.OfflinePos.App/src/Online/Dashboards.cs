using Qualara.Core.Contract.Api;
using Qualara.Insights.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Web.ServiceClients;
using Qualara.Reports.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One row of a Sapera dashboard's widget grid: Sapera's UiDashboardRowDetails
/// (its height and minimum height) plus the row's widgets left to right.
/// </summary>
public sealed record DashboardRow(int HeightPercent, int? MinHeight, IReadOnlyList<DashboardWidget> Widgets);

/// <summary>
/// What's needed to embed one Power BI report: the embed data
/// GetPowerBiReportEmbedDataAsync returns, its token and page included.
/// </summary>
public sealed record PowerBiEmbed(string ReportId, string EmbedUrl, string Token, string? PageId);

/// <summary>
/// A tile from a dashboard — any UiWidget kind with the size Sapera set and
/// the part of Sapera's widget data the kind calls for.
/// </summary>
public sealed record DashboardWidget(
    UiWidgetKind Kind, int WidthPercent,
    string? ReportSystemName, string? Url, string? Html, string? PowerBiReport,
    int? ListStateId);

/// <summary>
/// Sapera dashboards (UiDashboard). ListAsync gives the dashboards the caller
/// may read plus ones marked to appear in the application menu — deduplicated
/// and sorted with the default dashboard first and the rest by name. RowsAsync
/// gives a dashboard's layout: its widgets grouped into rows with Sapera's row details.
/// </summary>
public sealed class Dashboards(RegisterAccess access, ReportPrints reports, TimeProvider time)
{
    public async Task<IReadOnlyList<DashboardInfo>> ListAsync() =>
        await access.Session.CallAsync(async clients =>
        {
            // GetUiDashboards refuses users lacking list access on UiDashboard
            // outright; those still get the dashboards they may read.
            var api = clients.Resolve<IUiDashboardApiServiceAsyncClient>();
            var accessible = (await api.GetAccessibleUiDashboardsAsync(
                new GetAccessibleUiDashboardsRequest())).UnwrapValue();
            // Menu dashboards are optional: if the caller may not list dashboards, the menu set is
            // left empty instead of failing the whole list.
            IReadOnlyList<UiDashboard> menu;
            try
            {
                menu = (await api.GetUiDashboardsAsync(new GetUiDashboardsRequest
                {
                    ShowAsApplicationMenuItem = Optional.ToOptional(Qualara.Core.Contract.Api.BoolFilterOptions.Yes)
                })).UnwrapValue().Entities ?? [];
            }
            catch (MisaviaRefusedException)
            {
                menu = [];
            }
            // A dashboard in both lists keeps its accessible entry; the default dashboard sorts
            // first, and a blank display name falls back to the system name.
            return accessible.Concat(menu).DistinctBy(it => it.Id)
                .Select(it => new DashboardInfo(it.Id,
                    string.IsNullOrWhiteSpace(it.DisplayName) ? it.SystemName : it.DisplayName, it.IsDefault))
                .OrderByDescending(it => it.IsDefault)
                .ThenBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        });

    public async Task<IReadOnlyList<DashboardRow>> RowsAsync(int dashboardId)
    {
        var dashboard = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IUiDashboardApiServiceAsyncClient>()
                .GetUiDashboardAsync(new GetUiDashboardRequest
                {
                    Id = dashboardId,
                    PropertiesToLoad = Optional.ToOptional(UiDashboardProperties.UiWidgets | UiDashboardProperties.RowDetails)
                })).UnwrapValue().UnwrapValue());
        // A dashboard with no widgets yields no rows.
        var widgets = dashboard.Widgets ?? [];
        // ToDictionary throws on two row details with the same RowIndex.
        var rows = (dashboard.RowDetails ?? [])
            .ToDictionary(it => it.RowIndex);
        // A row's height and its widgets' placement both live in Sapera;
        // a widget on a row Sapera didn't describe still gets its own row.
        return widgets.Select(it => it.RowIndex).Concat(rows.Keys).Distinct().Order()
            .Select(row => new DashboardRow(
                rows.GetValueOrDefault(row)?.HeightPercent ?? 100,
                rows.GetValueOrDefault(row)?.MinHeight,
                widgets.Where(it => it.RowIndex == row).OrderBy(it => it.CellIndex)
                    .Select(Widget).ToList()))
            .Where(it => it.Widgets.Count > 0)
            .ToList();
    }

    public async Task<PowerBiEmbed> PowerBiAsync(string reportSystemName)
    {
        var data = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IPowerBiIntegrationApiServiceAsyncClient>()
                .GetPowerBiReportEmbedDataAsync(new GetPowerBiReportEmbedDataRequest
                {
                    PowerBiReportSystemName = reportSystemName
                })).UnwrapValue());
        // Success without embed data is treated as a failure and reported with the same code's
        // message.
        return data.ResultCode is PowerBiReportEmbedDataResultCode.Success && data.EmbedData is { } embed
            ? new PowerBiEmbed(embed.ReportId, embed.EmbedUrl, embed.EmbedToken, embed.ReportPageId)
            : throw new InvalidOperationException(PowerBiProblem((int)data.ResultCode));
    }

    /// <summary>
    /// A fresh embed token for a report already embedded.
    /// </summary>
    public async Task<string> PowerBiTokenAsync(string reportSystemName)
    {
        var data = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IPowerBiIntegrationApiServiceAsyncClient>()
                .GetRefreshedPowerBiReportEmbedTokenAsync(new GetRefreshedPowerBiReportEmbedTokenRequest
                {
                    PowerBiReportSystemName = reportSystemName
                })).UnwrapValue());
        // Success without a token fails the same way as a non-success code.
        return data.ResultCode is PowerBiReportEmbedTokenResultCode.Success && data.Token is { } token
            ? token
            : throw new InvalidOperationException(PowerBiProblem((int)data.ResultCode));
    }

    /// <summary>PowerBiReportEmbedDataResultCode/PowerBiReportEmbedTokenResultCode → message.</summary>
    private static string PowerBiProblem(int code) => code switch
    {
        2 => Texts.L("Power BI-rapporten findes ikke i Sapera."),
        3 => Texts.L("Power BI-rapporten er ikke sat op for firmaet i Sapera."),
        4 => Texts.L("Power BI-integrationen er ikke sat op i Sapera."),
        5 => Texts.L("Sapera kunne ikke logge på Power BI."),
        6 => Texts.L("Rapporten findes ikke i Power BI."),
        7 => Texts.L("Rapportens side findes ikke i Power BI."),
        _ => Texts.L("Power BI-rapporten kunne ikke vises."),
    };

    private static DashboardWidget Widget(UiWidget it) => new(
        it.Kind,
        it.WidthPercent is <= 0 ? 100 : it.WidthPercent,
        it.ReportUiWidgetData?.ReportSystemName,
        it.ExternalUrlUiWidgetData?.ExternalUrl,
        it.HtmlUiWidgetData?.HtmlContent,
        it.PowerBiReportUiWidgetData?.PowerBiReportSystemName,
        it.UiListUiWidgetData?.UiListStateId);

    /// <summary>The menu's own report by its system name, rendered with its default arguments.</summary>
    public async Task<ReportDocument> ReportAsync(string systemName)
    {
        var report = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IReportApiServiceAsyncClient>().GetReportBySystemNameAsync(
                new GetReportBySystemNameRequest { SystemName = systemName })).UnwrapValue().GetValueOrDefault())
            ?? throw new InvalidOperationException(Texts.LF("Sapera har ingen rapport {0}.", systemName));
        var menu = ReportPrints.MenuItem(report);
        // The default arguments are resolved against today's local date and the register's
        // organizational unit.
        var arguments = ReportDefaults.Arguments(menu, ReportDefaults.Texts(
            menu, time.GetLocalNow().Date, access.OrganizationalUnitId));
        // A report without a display name is titled by its system name.
        return await reports.RenderAsync(report.Id, report.DisplayName ?? systemName, arguments);
    }
}
