/*
 * A widget placed on a dashboard by DashboardId, RowIndex and CellIndex with a width percent, plus
 * a Kind, several nullable kind-specific data members and audit info. Besides the int Id it has a
 * Guid UniqueId, which is the key UiDashboardLayoutCellModel uses to refer to a widget.
 */
using System;
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("UiWidget Id={Id}")]
public class UiWidget
{
    public ApplicationNotesUiWidgetData? ApplicationNotesUiWidgetData { get; set; }

    public int CellIndex { get; set; }

    public ModificationInfo? CreatedInfo { get; set; }

    public UiDashboard? Dashboard { get; set; }

    public int DashboardId { get; set; }

    public ExternalUrlUiWidgetData? ExternalUrlUiWidgetData { get; set; }

    public HtmlUiWidgetData? HtmlUiWidgetData { get; set; }

    public int Id { get; set; }

    public UiWidgetKind Kind { get; set; }

    public PowerBiReportUiWidgetData? PowerBiReportUiWidgetData { get; set; }

    public ReportUiWidgetData? ReportUiWidgetData { get; set; }

    public int RowIndex { get; set; }

    public UiListUiWidgetData? UiListUiWidgetData { get; set; }

    public Guid UniqueId { get; set; }

    public ModificationInfo? UpdatedInfo { get; set; }

    public int WidthPercent { get; set; }
}
