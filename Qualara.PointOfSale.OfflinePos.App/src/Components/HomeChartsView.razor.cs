/*
 * Draws a business overview as an SVG bar chart of daily revenue and as month-to-date and
 * year-to-date cards. When the user is logged in, OnInitialized fills _data from Charts.Known() so
 * the first render needs no fetch. The public RefreshAsync replaces that data from
 * Charts.FetchAsync, keeps the old data when the fetch yields null, and stores a reported error
 * message instead when the fetch throws. BuildRenderTree reads only _data and _error. Day bars
 * share one scale across all days, while each card scales its bars against its own largest amount.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Business charts on the entry page — revenue for the last days (bars with a budget
/// marker, revenue today is the last bar) plus month-to-date and year-to-date
/// KPI cards with their margins.</summary>
public class HomeChartsView : ComponentBase
{
	[Inject]
	private RegisterAccess Access { get; set; } = default!;

	[Inject]
	private HomeCharts Charts { get; set; } = default!;

	[Inject]
	private UiErrors Errors { get; set; } = default!;

	[Inject]
	private Texts T { get; set; } = default!;

	/// <summary>
	/// Used for amounts and for day and month names; SVG coordinates go through Px with the
	/// invariant culture instead, because a comma decimal separator would break the numbers in SVG
	/// attributes.
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	private HomeChartData? _data;
	private string? _error;

	/// <summary>Re-reads the business overview.</summary>
	public async Task RefreshAsync()
	{
		// When logged out it returns without re-rendering, so the shown data and error stay as
		// they were.
		if (!Access.IsLoggedIn)
			return;
		try
		{
			// A null result keeps the last known data, so a fetch that returns nothing does not
			// blank the chart.
			_data = await Charts.FetchAsync() ?? _data;
			// The error is cleared only after a fetch that did not throw.
			_error = null;
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// _data is left untouched, so the previous chart still renders below the error
			// message.
			_error = Errors.Report(exception);
		}
		// Needed because RefreshAsync is called as a public method rather than as a lifecycle step
		// or an event handler of this component, so Blazor would not re-render on its own.
		StateHasChanged();
	}

	/// <inheritdoc />
	protected override void OnInitialized() => _data = Access.IsLoggedIn ? Charts.Known() : null;

	/// <inheritdoc />
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		// The error paragraph sits above the charts and is shown even when there is data to draw.
		if (_error != null)
		{
			__builder.OpenElement(0, "p");
			__builder.AddAttribute(1, "class", "pos-muted home-charts-error");
			__builder.AddContent(2, _error);
			__builder.CloseElement();
		}

		var data = _data;
		// Any is false for an empty Days list, so an empty list also returns here; this keeps
		// width / Count and Days.Max below from running on zero days.
		if (data == null || !data.Days.Any(day => day.Actual != 0m || day.Budget != 0m))
			return;

		// The viewBox is 560 by 170, and bars grow up from a baseline at top + plot = 148, which
		// leaves room for the day labels at y = 164.
		const double width = 560d;
		const double height = 170d;
		const double plot = 138d;
		const double top = 10d;

		__builder.OpenElement(3, "div");
		__builder.AddAttribute(4, "class", "home-charts");

		// Daily revenue bars
		__builder.OpenElement(5, "div");
		__builder.AddAttribute(6, "class", "home-chart");
		__builder.OpenElement(7, "div");
		__builder.AddAttribute(8, "class", "home-chart-head");
		__builder.OpenElement(9, "span");
		__builder.OpenComponent<Icon>(10);
		__builder.AddComponentParameter(11, "Name", "cart");
		__builder.AddComponentParameter(12, "Size", 18);
		__builder.CloseComponent();
		__builder.AddContent(13, T.Format("Omsætning de sidste {0} dage", 14));
		__builder.CloseElement();
		__builder.AddMarkupContent(14, "\n\t\t\t\t");
		__builder.OpenElement(15, "strong");
		__builder.AddContent(16, data.Days.Sum(day => day.Actual).ToString("N0", Danish));
		__builder.AddContent(17, " kr.");
		__builder.CloseElement();
		__builder.CloseElement();

		// The scale takes budgets into account so that budget markers never rise above the plot,
		// and its floor of 1 avoids division by zero on all-zero days; for example, actual amounts
		// up to 8,000 with a budget of 10,000 give max 10,000, so a day at 5,000 is 69 units tall.
		var max = Math.Max(1m, data.Days.Max(day => Math.Max(day.Actual, day.Budget)));
		// With 14 days each slot is 560 / 14 = 40 units wide.
		var slot = width / data.Days.Count;

		__builder.OpenElement(18, "svg");
		__builder.AddAttribute(19, "class", "home-chart-bars");
		__builder.AddAttribute(20, "viewBox", "0 0 " + Px(width) + " " + Px(height));
		__builder.AddAttribute(21, "preserveAspectRatio", "none");
		__builder.AddAttribute(22, "role", "img");
		for (var index = 0; index < data.Days.Count; index++)
		{
			var day = data.Days[index];
			// Each bar fills the middle 64 % of its slot with 18 % on each side; with 40-unit
			// slots, day 2 starts at x = 80 + 7.2 = 87.2 and is 25.6 wide.
			var x = index * slot + slot * 0.18;
			var barWidth = slot * 0.64;
			var barHeight = (double)(day.Actual / max) * plot;
			// The last entry is styled as today, so Days is expected to be ordered oldest first
			// with today last.
			var today = index == data.Days.Count - 1;

			__builder.OpenElement(23, "g");
			__builder.OpenElement(24, "title");
			// The SVG title element gives the bar group its hover tooltip, made up of the date,
			// the amount, and the budget and last-year figures when they are positive.
			__builder.AddContent(25, day.Date.ToString("ddd d. MMM", Danish));
			__builder.AddContent(26, ": ");
			__builder.AddContent(27, day.Actual.ToString("N0", Danish));
			__builder.AddContent(28, " kr.");
			__builder.AddContent(29, day.Budget > 0m ? T.Format(" (budget {0})", day.Budget.ToString("N0", Danish)) : "");
			__builder.AddContent(30, day.LastYear > 0m ? T.Format(" · sidste år {0}", day.LastYear.ToString("N0", Danish)) : "");
			__builder.CloseElement();
			__builder.AddMarkupContent(31, "\n\t\t\t\t\t\t");
			__builder.OpenElement(32, "rect");
			// A bar is marked as under budget only when it has a positive budget and its actual
			// amount is below it.
			__builder.AddAttribute(33, "class", "home-chart-bar " + (today ? "home-chart-today" : "") + " "
				+ (day.Budget > 0m && day.Actual < day.Budget ? "home-chart-under" : ""));
			__builder.AddAttribute(34, "x", Px(x));
			// SVG y grows downwards, so the bar's top edge is the baseline minus its height.
			__builder.AddAttribute(35, "y", Px(top + plot - barHeight));
			__builder.AddAttribute(36, "width", Px(barWidth));
			// A positive amount is drawn at least 1 unit tall so tiny days stay visible; a zero or
			// negative amount gets height 0.
			__builder.AddAttribute(37, "height", Px(Math.Max(barHeight, day.Actual > 0m ? 1 : 0)));
			__builder.AddAttribute(38, "rx", "2");
			__builder.CloseElement();
			if (day.Budget > 0m)
			{
				// The marker uses the same scale as the bars and sticks out 2 units past each side
				// of the bar.
				var budgetY = top + plot - (double)(day.Budget / max) * plot;
				__builder.OpenElement(39, "line");
				__builder.AddAttribute(40, "class", "home-chart-budget");
				__builder.AddAttribute(41, "x1", Px(x - 2d));
				__builder.AddAttribute(42, "x2", Px(x + barWidth + 2d));
				__builder.AddAttribute(43, "y1", Px(budgetY));
				__builder.AddAttribute(44, "y2", Px(budgetY));
				__builder.CloseElement();
			}
			__builder.OpenElement(45, "text");
			__builder.AddAttribute(46, "class", "home-chart-label " + (today ? "home-chart-today-label" : ""));
			__builder.AddAttribute(47, "x", Px(x + barWidth / 2d));
			__builder.AddAttribute(48, "y", Px(164d));
			__builder.AddAttribute(49, "text-anchor", "middle");
			__builder.AddContent(50, day.Date.Day);
			__builder.CloseElement();
			__builder.CloseElement();
		}
		__builder.CloseElement();

		// The legend appears only when at least one day has a budget marker.
		if (data.Days.Any(day => day.Budget > 0m))
		{
			__builder.OpenElement(51, "div");
			__builder.AddAttribute(52, "class", "home-chart-legend");
			__builder.AddMarkupContent(53, "<span class=\"home-chart-key home-chart-key-bar\"></span>");
			__builder.AddContent(54, T["Omsætning"]);
			__builder.AddMarkupContent(55, " <span class=\"home-chart-key home-chart-key-budget\"></span>");
			__builder.AddContent(56, T["Budget"]);
			__builder.CloseElement();
		}
		__builder.CloseElement();

		// Month-to-date and year-to-date cards
		if (data.Month != null || data.Year != null)
		{
			// The to-date section is rendered only when the month or the year figures exist.
			__builder.OpenElement(57, "div");
			__builder.AddAttribute(58, "class", "home-chart");
			__builder.OpenElement(59, "div");
			__builder.AddAttribute(60, "class", "home-chart-head");
			__builder.OpenElement(61, "span");
			__builder.OpenComponent<Icon>(62);
			__builder.AddComponentParameter(63, "Name", "calendar");
			__builder.AddComponentParameter(64, "Size", 18);
			__builder.CloseComponent();
			__builder.AddContent(65, T["Til dato"]);
			__builder.CloseElement();
			__builder.CloseElement();

			// The month card always comes before the year card, and a null period is skipped.
			foreach (var (caption, period) in new (string, RevenuePeriod?)[] { (T["Måned"], data.Month), (T["År"], data.Year) })
			{
				if (period == null)
					continue;
				// Each card has its own scale, e.g. actual 80,000, budget 100,000 and last year
				// 90,000 give 100,000, so the actual bar fills 80 %.
				var periodMax = Math.Max(1m, Math.Max(period.Actual, Math.Max(period.Budget, period.LastYear)));

				__builder.OpenElement(66, "div");
				__builder.AddAttribute(67, "class", "home-period");
				__builder.OpenElement(68, "div");
				__builder.AddAttribute(69, "class", "home-period-head");
				__builder.OpenElement(70, "strong");
				__builder.AddContent(71, caption);
				__builder.CloseElement();
				__builder.AddMarkupContent(72, "\n\t\t\t\t\t\t\t");
				__builder.OpenElement(73, "span");
				__builder.AddContent(74, period.Actual.ToString("N0", Danish));
				__builder.AddContent(75, " kr.");
				__builder.CloseElement();
				if (period.Budget > 0m)
				{
					__builder.OpenElement(76, "span");
					// Meeting the budget exactly counts as good.
					__builder.AddAttribute(77, "class", "home-period-index " + (period.Actual >= period.Budget ? "home-period-good" : "home-period-bad"));
					// This runs only when the budget is positive, which avoids dividing by zero;
					// 80,000 of 100,000 prints "80".
					__builder.AddContent(78, T.Format("{0} % af budget", (period.Actual / period.Budget * 100m).ToString("0", Danish)));
					__builder.CloseElement();
				}
				__builder.OpenElement(79, "span");
				__builder.AddAttribute(80, "class", "pos-muted");
				__builder.AddContent(81, T.Format("DG {0} %", period.MarginPercent.ToString("0.#", Danish)));
				__builder.CloseElement();
				__builder.CloseElement();
				__builder.AddMarkupContent(82, "\n\t\t\t\t\t\t");
				// The budget and last-year rows are added only when those amounts are positive,
				// while the revenue row is always shown.
				__builder.AddContent(83, Bar(T["Omsætning"], period.Actual, periodMax, "home-period-actual"));
				if (period.Budget > 0m)
					__builder.AddContent(84, Bar(T["Budget"], period.Budget, periodMax, "home-period-budget"));
				if (period.LastYear > 0m)
					__builder.AddContent(85, Bar(T["Sidste år"], period.LastYear, periodMax, "home-period-last"));
				__builder.CloseElement();
			}
			__builder.CloseElement();
		}
		__builder.CloseElement();
	}

	/// <summary>Invariant formatter for SVG coordinates.</summary>
	private static string Px(double value) => value.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);

	/// <summary>A labelled filling bar for the KPI cards; <paramref name="max"/> is the largest of the amounts.</summary>
	private RenderFragment Bar(string caption, decimal amount, decimal max, string css) => builder =>
	{
		builder.OpenElement(86, "div");
		builder.AddAttribute(87, "class", "home-period-row");
		builder.OpenElement(88, "span");
		builder.AddAttribute(89, "class", "home-period-caption");
		builder.AddContent(90, caption);
		builder.CloseElement();
		builder.AddMarkupContent(91, "\n\t\t\t");
		builder.OpenElement(92, "span");
		builder.AddAttribute(93, "class", "home-period-track");
		builder.OpenElement(94, "span");
		builder.AddAttribute(95, "class", "home-period-fill " + css);
		// The width is a percentage of the card's maximum; because the caller passes the largest
		// amount as max, a positive amount fills at most 100 %.
		builder.AddAttribute(96, "style", "width: " + Px((double)(amount / max) * 100.0) + "%");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(97, "\n\t\t\t");
		builder.OpenElement(98, "span");
		builder.AddAttribute(99, "class", "home-period-amount");
		builder.AddContent(100, amount.ToString("N0", Danish));
		builder.CloseElement();
		builder.CloseElement();
	};
}
