/*
 * Lists the available dashboards, shows the first one automatically and offers tabs when there are
 * several. ShowAsync loads a board's rows and renders them at once. It then fills in one shared
 * open-orders query and one PDF per distinct report, re-rendering after each so widgets appear one
 * by one. BuildRenderTree lays rows out with flex percentages and draws each widget by kind, with
 * a fallback box for kinds or data it cannot draw. Report content is cached across board switches
 * in _reports. A failed list load tells apart being offline, a server without the dashboard
 * method, and other errors.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Dashboards i kassen – samme layout som i Sapera: rækker med bredde og højde i procent.
/// Rapporter vises som PDF i en ramme, URL'er i en ramme, HTML i en lukket ramme og
/// Power BI i sin egen komponent. Hvad kassen ikke kan tegne, henvises til Sapera på nettet.
/// </summary>
public class DashboardPage : ComponentBase
{
	/// <summary>
	/// Receives the order Id when an order row in a sales-order widget is clicked.
	/// </summary>
	[Parameter]
	public EventCallback<int> OnOpenOrder { get; set; }

	[Inject]
	private Dashboards Boards { get; set; } = null!;

	[Inject]
	private SalesOrders Orders { get; set; } = null!;

	[Inject]
	private Notifications Notes { get; set; } = null!;

	[Inject] private UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	/// <summary>
	/// Null while the list loads; empty when there are none or loading failed.
	/// </summary>
	private IReadOnlyList<DashboardInfo> _boards;
	private DashboardInfo _board;
	/// <summary>
	/// Null while the current board's rows are loading.
	/// </summary>
	private IReadOnlyList<DashboardRow> _rows;
	/// <summary>
	/// Keyed by report system name; the value is either a PDF data URL or error text. Entries are
	/// never removed, so switching back to a board reuses them; a missing key means the report is
	/// still being generated.
	/// </summary>
	private readonly Dictionary<string, string> _reports = new();
	/// <summary>
	/// Shared by every sales-order widget; null until loaded and then drawn as no rows.
	/// </summary>
	private IReadOnlyList<SalesOrderListItem> _orders;
	private string _error;
	/// <summary>
	/// Set only when loading the list failed with a message containing MethodNotFound.
	/// </summary>
	private bool _unsupported;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page pos-dashboard-page");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Dashboard"]);
		builder.CloseElement();
		// Tabs appear only with two or more boards.
		if (_boards is { Count: > 1 })
		{
			builder.OpenElement(6, "div");
			builder.AddAttribute(7, "class", "pos-edit-tabs pos-dashboard-tabs");
			foreach (var board in _boards)
			{
				builder.OpenElement(8, "button");
				builder.AddAttribute(9, "class", "pos-edit-tab " + (board.Id == _board?.Id ? "pos-edit-tab-on" : ""));
				builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowAsync(board)));
				builder.AddContent(11, board.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
		}
		builder.CloseElement();

		if (_error != null)
		{
			builder.OpenElement(12, "p");
			builder.AddAttribute(13, "class", "pos-error");
			builder.AddContent(14, _error);
			builder.CloseElement();
		}

		// && binds tighter than ||, so the loading text shows while the list loads, or while a
		// board is chosen but its rows have not arrived. With an empty list no board is chosen, so
		// control falls through to the later branches.
		if (_boards == null || _rows == null && _board != null)
		{
			builder.OpenElement(15, "p");
			builder.AddAttribute(16, "class", "pos-muted");
			builder.AddContent(17, T["Henter dashboard …"]);
			builder.CloseElement();
		}
		else if (_unsupported)
		{
			builder.OpenElement(18, "p");
			builder.AddAttribute(19, "class", "pos-muted");
			builder.AddContent(20, T["Denne Sapera-version har ikke dashboards endnu."]);
			builder.CloseElement();
		}
		else if (_boards.Count == 0)
		{
			builder.OpenElement(21, "p");
			builder.AddAttribute(22, "class", "pos-muted");
			builder.AddContent(23, T["Du har ingen dashboards i Sapera."]);
			builder.CloseElement();
		}
		else if (_rows != null)
		{
			builder.OpenElement(24, "div");
			builder.AddAttribute(25, "class", "pos-dashboard");
			foreach (var row in _rows)
			{
				builder.OpenElement(26, "div");
				builder.AddAttribute(27, "class", "pos-dashboard-row");
				// HeightPercent becomes flex-grow, and the minimum height defaults to 220 px;
				// HeightPercent 40 with no MinHeight gives "flex: 40 1 0; min-height: 220px".
				builder.AddAttribute(28, "style", "flex: " + row.HeightPercent.ToString() + " 1 0; min-height: " + (row.MinHeight ?? 220).ToString() + "px");
				foreach (var widget in row.Widgets)
				{
					builder.OpenElement(29, "div");
					builder.AddAttribute(30, "class", "pos-card-section pos-dashboard-widget");
					// Subtracts 10 px for spacing, so a width of 50 gives calc(50% - 10px).
					builder.AddAttribute(31, "style", "flex: 0 0 calc(" + widget.WidthPercent.ToString() + "% - 10px)");
					switch (widget.Kind)
					{
						// A Report widget with no name fails this guard and reaches the default
						// case.
						case UiWidgetKind.Report when widget.ReportSystemName is { } report:
							if (_reports.TryGetValue(report, out var content))
							{
								// Only the data URL stored by ShowAsync starts with "data:"; any
								// other value is the error text stored there instead.
								if (content.StartsWith("data:", StringComparison.Ordinal))
								{
									builder.OpenElement(32, "iframe");
									builder.AddAttribute(33, "class", "pos-dashboard-frame");
									builder.AddAttribute(34, "src", FitWidth(content));
									builder.AddAttribute(35, "title", report);
									builder.CloseElement();
								}
								else
								{
									builder.OpenElement(36, "p");
									builder.AddAttribute(37, "class", "pos-muted");
									builder.AddContent(38, content);
									builder.CloseElement();
								}
							}
							else
							{
								builder.OpenElement(39, "p");
								builder.AddAttribute(40, "class", "pos-muted");
								builder.AddContent(41, T["Danner rapport …"]);
								builder.CloseElement();
							}
							break;

						// The URL must parse as an absolute http or https address; otherwise the
						// widget falls to the default case.
						case UiWidgetKind.ExternalUrl when widget.Url != null
						                          && Uri.TryCreate(widget.Url, UriKind.Absolute, out var address)
						                          && (address.Scheme == "https" || address.Scheme == "http"):
							builder.OpenElement(42, "iframe");
							builder.AddAttribute(43, "class", "pos-dashboard-frame");
							builder.AddAttribute(44, "src", widget.Url);
							builder.AddAttribute(45, "title", widget.Url);
							builder.CloseElement();
							break;

						case UiWidgetKind.Html when widget.Html is { } html:
							builder.OpenElement(46, "iframe");
							builder.AddAttribute(47, "class", "pos-dashboard-frame");
							// A sandbox attribute with no value applies every restriction the HTML
							// standard defines for it, including blocking scripts in the srcdoc
							// content.
							builder.AddAttribute(48, "sandbox");
							builder.AddAttribute(49, "srcdoc", html);
							builder.AddAttribute(50, "title", "HTML");
							builder.CloseElement();
							break;

						case UiWidgetKind.Notifications:
							builder.OpenElement(51, "h4");
							builder.OpenComponent<Icon>(52);
							builder.AddComponentParameter(53, "Name", "speaker");
							builder.AddComponentParameter(54, "Size", 15);
							builder.CloseComponent();
							builder.AddContent(55, T["Notifikationer"]);
							builder.CloseElement();
							if (Notes.Groups.Count == 0)
							{
								builder.OpenElement(56, "p");
								builder.AddAttribute(57, "class", "pos-muted");
								builder.AddContent(58, T["Ingen notifikationer."]);
								builder.CloseElement();
							}
							foreach (var group in Notes.Groups)
							{
								builder.OpenElement(59, "div");
								builder.AddAttribute(60, "class", "pos-sum-row");
								builder.OpenElement(61, "span");
								builder.AddContent(62, group.Name);
								builder.CloseElement();
								builder.OpenComponent<StatusChip>(63);
								builder.AddComponentParameter(64, "Text", group.Count.ToString(CultureInfo.InvariantCulture));
								builder.AddComponentParameter(65, "Tone", "info");
								builder.CloseComponent();
								builder.CloseElement();
							}
							break;

						case UiWidgetKind.SalesOrderList:
							builder.OpenElement(66, "h4");
							builder.OpenComponent<Icon>(67);
							builder.AddComponentParameter(68, "Name", "file");
							builder.AddComponentParameter(69, "Size", 15);
							builder.CloseComponent();
							builder.AddContent(70, T["Åbne salgsordrer"]);
							builder.CloseElement();
							// Before the orders load, this widget shows only its heading.
							foreach (var order in _orders ?? Array.Empty<SalesOrderListItem>())
							{
								builder.OpenElement(71, "button");
								builder.AddAttribute(72, "data-opens");
								builder.AddAttribute(73, "class", "pos-notification-order");
								builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpenOrder.InvokeAsync(order.Id)));
								builder.OpenElement(75, "span");
								builder.OpenElement(76, "strong");
								builder.AddContent(77, "#");
								builder.AddContent(78, order.Identifier);
								builder.CloseElement();
								builder.AddContent(79, " ");
								builder.AddContent(80, order.CustomerName);
								builder.CloseElement();
								builder.AddMarkupContent(81, "\n\t\t\t\t\t\t\t\t\t\t\t");
								builder.OpenComponent<StatusChip>(82);
								builder.AddComponentParameter(83, "Text", order.StateName);
								builder.AddComponentParameter(84, "Tone", order.State.Tone());
								builder.CloseComponent();
								builder.AddMarkupContent(85, "\n\t\t\t\t\t\t\t\t\t\t\t");
								builder.OpenElement(86, "strong");
								// Totals use Danish formatting with two decimals, so 1234.5 shows
								// as "1.234,50".
								builder.AddContent(87, order.Total.ToString("N2", CultureInfo.GetCultureInfo("da-DK")));
								builder.CloseElement();
								builder.AddMarkupContent(88, "\n\t\t\t\t\t\t\t\t\t\t\t");
								builder.OpenComponent<Icon>(89);
								builder.AddComponentParameter(90, "Name", "chevron-right");
								builder.CloseComponent();
								builder.CloseElement();
							}
							break;

						case UiWidgetKind.PowerBiReport when !string.IsNullOrEmpty(widget.PowerBiReport):
							builder.OpenComponent<PowerBiWidget>(91);
							builder.AddComponentParameter(92, "ReportSystemName", widget.PowerBiReport);
							builder.CloseComponent();
							break;

						// Reached by unknown kinds and by any case whose guard failed.
						default:
							builder.OpenElement(93, "div");
							builder.AddAttribute(94, "class", "pos-dashboard-elsewhere");
							builder.OpenComponent<Icon>(95);
							builder.AddComponentParameter(96, "Name", "alert");
							builder.AddComponentParameter(97, "Size", 28);
							builder.CloseComponent();
							builder.AddMarkupContent(98, "\n\t\t\t\t\t\t\t\t\t\t");
							builder.OpenElement(99, "span");
							builder.AddContent(100, T["Vises i Sapera på nettet."]);
							builder.CloseElement();
							builder.CloseElement();
							break;
					}
					builder.CloseElement();
				}
				builder.CloseElement();
			}
			builder.CloseElement();
		}
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		try
		{
			_boards = await Boards.ListAsync();
			var first = _boards.FirstOrDefault();
			// Awaiting ShowAsync means initialisation ends only after the first board's reports
			// are fetched; StateHasChanged inside it still renders progress along the way.
			if (first != null) await ShowAsync(first);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_boards = Array.Empty<DashboardInfo>();
			// Offline gets a fixed text, and MethodNotFound gets no error text but sets
			// _unsupported. Anything else shows the text returned by Errors.Report.
			_error = ex is OfflineException ? T["Sapera kan ikke nås lige nu."]
				: ex.Message.Contains("MethodNotFound", StringComparison.Ordinal) ? null
				: Errors.Report(ex);
			_unsupported = ex.Message.Contains("MethodNotFound", StringComparison.Ordinal);
		}
	}

	private async Task ShowAsync(DashboardInfo board)
	{
		_board = board;
		// Clearing the rows makes the render show the loading text for the newly chosen board.
		_rows = null;
		_error = null;
		try
		{
			_rows = await Boards.RowsAsync(board.Id);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_rows = Array.Empty<DashboardRow>();
			_error = Errors.Report(ex);
			// Returning here skips orders and reports, since the empty rows hold no widgets.
			return;
		}

		// Renders the layout and "Danner rapport" placeholders before the slower fetches start.
		StateHasChanged();

		var widgets = _rows.SelectMany(it => it.Widgets).ToList();

		// Åbne salgsordrer: én forespørgsel tegner alle sådanne widgets.
		if (widgets.Any(it => it.Kind == UiWidgetKind.SalesOrderList))
		{
			try
			{
				var open = await Orders.ListAsync(null, SalesOrders.OpenStates);
				// At most 15 open orders are shown.
				_orders = open.Take(15).ToList();
			}
			catch (Exception ex) when (ex is not OutOfMemoryException)
			{
				// Order failures are logged, not shown; the widget keeps its heading with no rows.
				Errors.Log(ex);
				_orders = Array.Empty<SalesOrderListItem>();
			}
			StateHasChanged();
		}

		// Én PDF pr. rapport, også når den optræder flere gange.
		foreach (var report in widgets.Where(it => it.Kind == UiWidgetKind.Report)
			                        .Select(it => it.ReportSystemName).OfType<string>().Distinct())
		{
			// Cached successes and cached error texts are both skipped, so a failed report is not
			// retried when switching back to a board.
			if (_reports.ContainsKey(report)) continue;
			try
			{
				var document = await Boards.ReportAsync(report);
				// Base64-encodes the PDF bytes into a data URL that the iframe uses as its src.
				_reports[report] = "data:application/pdf;base64," + Convert.ToBase64String(document.Pdf);
			}
			catch (Exception ex) when (ex is not OutOfMemoryException)
			{
				_reports[report] = Errors.Report(ex);
			}
			// Re-renders after each report so it appears as soon as it is ready.
			StateHasChanged();
		}
	}

	/// <summary>
	/// Appends the PDF open parameter view=FitH, which asks the viewer to fit the page to the frame
	/// width.
	/// </summary>
	private static string FitWidth(string pdf) => pdf + "#view=FitH";
}
