/*
 * Compares budget with actual revenue for one chosen day, either for register sales only or for
 * sales plus invoices. Every change of day or scope ends in ScopeAsync: initialization, the
 * arrows, the date field and the today link all go there. ScopeAsync first shows the locally known
 * overview, then awaits a fresh one from RevenueBudget. A running counter, _request, tags each
 * call. Only the newest call may write the result, the error or the busy flag, so a slow earlier
 * fetch cannot overwrite a later day. The render shows the table whenever an overview exists, and
 * a loading note only while busy without one.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Budget mod faktisk omsætning for en valgt dag, enten kun kassesalg eller kassesalg og fakturaer.
/// Den kendte værdi vises med det samme, mens en frisk hentes fra serveren.
/// </summary>
public class BudgetDialog : ComponentBase
{
	/// <summary>
	/// Used for the N0 and N1 amounts and for the long weekday and month names.
	/// </summary>
	private static readonly CultureInfo Danish = new("da-DK");

	/// <summary>
	/// Null hides the table. It is replaced by the known value at the start of each fetch.
	/// </summary>
	private BudgetOverview? _overview;
	private bool _withInvoices;
	private DateOnly _date;
	private bool _busy;
	private string? _error;
	/// <summary>
	/// Incremented on every ScopeAsync call. A finishing call compares its own copy against this to
	/// see if it is still the newest.
	/// </summary>
	private int _request;

	[Parameter] public EventCallback OnClose { get; set; }
	[Inject] private TimeProvider Time { get; set; } = null!;
	[Inject] private RevenueBudget Budget { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "pos-overlay");
		// A click on the dimmed background closes the dialog.
		__builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		__builder.OpenElement(3, "div");
		__builder.AddAttribute(4, "class", "pos-dialog budget-dialog");
		// Stops clicks inside the dialog from reaching the overlay's close handler.
		__builder.AddEventStopPropagationAttribute(5, "onclick", true);
		__builder.OpenElement(6, "h2");
		__builder.AddContent(7, T["Budget og salgsstatus"]);
		__builder.CloseElement();
		__builder.AddMarkupContent(8, "\n\t\t");

		__builder.OpenElement(9, "div");
		__builder.AddAttribute(10, "class", "budget-day");
		__builder.OpenElement(11, "button");
		__builder.AddAttribute(12, "class", "pos-secondary pos-icon-button");
		__builder.AddAttribute(13, "title", T["Dagen før"]);
		// Steps one day back from the shown date and keeps the current scope.
		__builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DayAsync(_date.AddDays(-1))));
		__builder.OpenComponent<Icon>(15);
		__builder.AddComponentParameter(16, "Name", "chevron-left");
		__builder.CloseComponent();
		__builder.CloseElement();
		__builder.AddMarkupContent(17, "\n\t\t\t");
		__builder.OpenElement(18, "input");
		__builder.AddAttribute(19, "class", "pos-field budget-date");
		__builder.AddAttribute(20, "type", "date");
		// The date input needs the invariant yyyy-MM-dd form, whatever the UI culture.
		__builder.AddAttribute(21, "value", _date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
		__builder.AddAttribute(22, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, DateChangedAsync));
		__builder.CloseElement();
		__builder.AddMarkupContent(23, "\n\t\t\t");
		__builder.OpenElement(24, "button");
		__builder.AddAttribute(25, "class", "pos-secondary pos-icon-button");
		__builder.AddAttribute(26, "title", T["Dagen efter"]);
		__builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DayAsync(_date.AddDays(1))));
		__builder.OpenComponent<Icon>(28);
		__builder.AddComponentParameter(29, "Name", "chevron-right");
		__builder.CloseComponent();
		__builder.CloseElement();
		// The today link appears only when another day is shown. Today is read again on every
		// render.
		if (_date != DateOnly.FromDateTime(Time.GetLocalNow().Date))
		{
			__builder.OpenElement(30, "button");
			__builder.AddAttribute(31, "class", "pos-link");
			__builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DayAsync(DateOnly.FromDateTime(Time.GetLocalNow().Date))));
			__builder.AddContent(33, T["I dag"]);
			__builder.CloseElement();
		}
		__builder.CloseElement();
		__builder.AddMarkupContent(34, "\n\t\t");

		__builder.OpenElement(35, "div");
		__builder.AddAttribute(36, "class", "task-segments");
		__builder.OpenElement(37, "button");
		// The active scope button is marked by the task-segment-on class.
		__builder.AddAttribute(38, "class", !_withInvoices ? "task-segment-on" : "");
		__builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ScopeAsync(false)));
		__builder.AddContent(40, T["Kun kassesalg"]);
		__builder.CloseElement();
		__builder.AddMarkupContent(41, "\n\t\t\t");
		__builder.OpenElement(42, "button");
		__builder.AddAttribute(43, "class", "budget-with-invoices " + (_withInvoices ? "task-segment-on" : ""));
		__builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ScopeAsync(true)));
		__builder.AddContent(45, T["Kassesalg og fakturaer"]);
		__builder.CloseElement();
		__builder.CloseElement();

		if (_error != null)
		{
			__builder.OpenElement(46, "p");
			__builder.AddAttribute(47, "class", "pos-error");
			__builder.AddContent(48, _error);
			__builder.CloseElement();
		}

		// The table also shows while a fetch is running, because ScopeAsync sets the known value
		// first.
		if (_overview is { } overview)
		{
			__builder.OpenElement(49, "table");
			__builder.AddAttribute(50, "class", "grid-table budget-table");
			__builder.OpenElement(51, "thead");
			__builder.OpenElement(52, "tr");
			__builder.AddMarkupContent(53, "<th></th>\n\t\t\t\t\t\t");
			__builder.OpenElement(54, "th");
			__builder.AddAttribute(55, "class", "grid-num");
			__builder.AddContent(56, T["Omsætning"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(57, "\n\t\t\t\t\t\t");
			__builder.OpenElement(58, "th");
			__builder.AddAttribute(59, "class", "grid-num");
			__builder.AddContent(60, T["Budget"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(61, "\n\t\t\t\t\t\t");
			__builder.OpenElement(62, "th");
			__builder.AddAttribute(63, "class", "grid-num");
			__builder.AddContent(64, T["Indeks"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(65, "\n\t\t\t\t\t\t");
			__builder.OpenElement(66, "th");
			__builder.AddAttribute(67, "class", "grid-num");
			__builder.AddContent(68, T["Sidste år"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(69, "\n\t\t\t\t\t\t");
			__builder.OpenElement(70, "th");
			__builder.AddAttribute(71, "class", "grid-num");
			__builder.AddContent(72, T["DG %"]);
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.AddMarkupContent(73, "\n\t\t\t\t");
			__builder.OpenElement(74, "tbody");
			foreach (var row in overview.Rows)
			{
				__builder.OpenElement(75, "tr");
				__builder.OpenElement(76, "td");
				__builder.AddContent(77, row.Period);
				__builder.CloseElement();
				__builder.AddMarkupContent(78, "\n\t\t\t\t\t\t\t");
				__builder.OpenElement(79, "td");
				__builder.AddAttribute(80, "class", "grid-num");
				__builder.AddContent(81, row.Actual.ToString("N0", Danish));
				__builder.CloseElement();
				__builder.AddMarkupContent(82, "\n\t\t\t\t\t\t\t");
				__builder.OpenElement(83, "td");
				__builder.AddAttribute(84, "class", "grid-num");
				__builder.AddContent(85, row.Budget.ToString("N0", Danish));
				__builder.CloseElement();
				__builder.AddMarkupContent(86, "\n\t\t\t\t\t\t\t");
				__builder.OpenElement(87, "td");
				// A null index fails the "< 100" test and has no value, so it gets no class. For
				// example, 85 gives budget-under, 100 gives budget-over, and null gives neither.
				__builder.AddAttribute(88, "class", "grid-num budget-index " + (row.Index < 100 ? "budget-under" : row.Index.HasValue ? "budget-over" : ""));
				// A missing index is shown as a dash.
				__builder.AddContent(89, row.Index?.ToString("N0", Danish) ?? "–");
				__builder.CloseElement();
				__builder.AddMarkupContent(90, "\n\t\t\t\t\t\t\t");
				__builder.OpenElement(91, "td");
				__builder.AddAttribute(92, "class", "grid-num");
				__builder.AddContent(93, row.PreviousYear.ToString("N0", Danish));
				__builder.CloseElement();
				__builder.AddMarkupContent(94, "\n\t\t\t\t\t\t\t");
				__builder.OpenElement(95, "td");
				__builder.AddAttribute(96, "class", "grid-num");
				// One decimal, so 32.46 shows as "32,5".
				__builder.AddContent(97, row.Dg.ToString("N1", Danish));
				__builder.CloseElement();
				__builder.CloseElement();
			}
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.AddMarkupContent(98, "\n\t\t\t");
			__builder.OpenElement(99, "p");
			__builder.AddAttribute(100, "class", "pos-muted");
			// The comparison date is written out with its Danish weekday and month. The update
			// time uses local time, and the colon is quoted so it stays a colon in any culture.
			__builder.AddContent(101, T.Format("Sidste år: {0}. Opdateret {1}.",
				overview.PreviousYearDate.ToString("dddd d. MMMM yyyy", Danish),
				overview.At.ToLocalTime().ToString("HH':'mm", CultureInfo.InvariantCulture)));
			__builder.CloseElement();
		}
		else if (_busy)
		{
			__builder.OpenElement(102, "p");
			__builder.AddAttribute(103, "class", "pos-muted");
			__builder.AddContent(104, T["Henter budget …"]);
			__builder.CloseElement();
		}

		__builder.OpenElement(105, "div");
		__builder.AddAttribute(106, "class", "pos-actions");
		__builder.OpenElement(107, "button");
		__builder.AddAttribute(108, "class", "pos-primary");
		__builder.AddAttribute(109, "data-hotkey", "Escape");
		__builder.AddAttribute(110, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		__builder.AddContent(111, T["Luk"]);
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
	}

	protected override Task OnInitializedAsync()
	{
		// Starts on today's local date.
		_date = DateOnly.FromDateTime(Time.GetLocalNow().Date);

		// Opens with register sales only.
		return ScopeAsync(withInvoices: false);
	}

	/// <summary>
	/// Keeps the current scope and reloads for the new day.
	/// </summary>
	private Task DayAsync(DateOnly date)
	{
		_date = date;

		return ScopeAsync(_withInvoices);
	}

	/// <summary>Datofeltet leverer værdien i <c>yyyy-MM-dd</c>-form.</summary>
	private Task DateChangedAsync(ChangeEventArgs e) =>
		DateOnly.TryParseExact(e.Value?.ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
			? DayAsync(date)
			: Task.CompletedTask;

	private async Task ScopeAsync(bool withInvoices)
	{
		// Takes this call's number before any await, so a later call can supersede it.
		var request = ++_request;
		_withInvoices = withInvoices;

		// Den kendte værdi med det samme, så tabellen står, mens der hentes.
		_overview = Budget.Known(withInvoices, _date);
		// Cleared only in the finally block, and only by the newest call.
		_busy = true;
		// Any earlier error is cleared so it does not stay next to the new day's data.
		_error = null;

		try
		{
			// Kommer der intet svar, beholdes den kendte værdi.
			var fetched = await Budget.FetchAsync(withInvoices, _date);
			// If the day or scope changed during the await, this result belongs to an old
			// selection and is dropped.
			if (request != _request)
				return;
			// A null answer keeps the known value already on screen.
			_overview = fetched ?? _overview;
		}
		catch (Exception exc) when (exc is not OutOfMemoryException)
		{
			// The failure is reported even for a superseded call, but only the newest call shows
			// the message.
			var message = Errors.Report(exc);
			if (request == _request)
				_error = message;
		}
		finally
		{
			// A superseded call must not clear the busy flag, because the newer fetch is still
			// running.
			if (request == _request)
				_busy = false;
		}
	}
}
