/*
 * Lists reserved and on-loan sales in a data grid and hands the chosen one to the parent through
 * OnResume. OnInitializedAsync first builds the column set, then awaits History.ReservedAsync.
 * Until that call returns, _sales is null and the render shows a waiting line instead of the grid.
 * A single row click only records _chosen, which highlights the row through RowClass and enables
 * the resume button. The button or a row double click then calls ResumeAsync. A failed load leaves
 * an empty grid with an error line above it.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The reserved and on-loan sales from Sapera — one row chosen to resume in the checkout.
/// </summary>
public class ReservationsPage : ComponentBase
{
	/// <summary>
	/// Asked with the chosen sale to resume it.
	/// </summary>
	[Parameter, EditorRequired] public EventCallback<SaleSummary> OnResume { get; set; }

	[Inject] private SalesHistory History { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	private IReadOnlyList<GridColumn<SaleSummary>> _columns = Array.Empty<GridColumn<SaleSummary>>();
	private IReadOnlyList<SaleSummary>? _sales;
	private SaleSummary? _chosen;
	private string? _error;

	/// <summary>
	/// Sequence numbers are fixed literals so the diff can match each element across renders, and
	/// each conditional branch keeps its own numbers.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page reservations-page");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Reservationer"]);
		builder.CloseElement();
		builder.AddMarkupContent(6, "\n\t\t");
		builder.OpenElement(7, "button");
		builder.AddAttribute(8, "class", "pos-primary reservations-resume");
		builder.AddAttribute(9, "data-test", "reservations-resume");
		// Disabled when nothing is chosen or the chosen sale has no SaperaId; ResumeAsync applies
		// the same test.
		builder.AddAttribute(10, "disabled", _chosen?.SaperaId is null);
		builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResumeAsync));
		builder.AddContent(12, T["Genoptag"]);
		builder.CloseElement();
		builder.CloseElement();

		if (_error is not null)
		{
			builder.OpenElement(13, "p");
			builder.AddAttribute(14, "class", "pos-error");
			builder.AddContent(15, _error);
			builder.CloseElement();
		}

		if (_sales is null)
		{
			builder.OpenElement(16, "p");
			builder.AddAttribute(17, "class", "pos-muted");
			builder.AddContent(18, T["Henter reserverede salg …"]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenComponent<DataGrid<SaleSummary>>(19);
			builder.AddComponentParameter(20, "Name", "ReservedSalesList");
			builder.AddComponentParameter(21, "Columns", _columns);
			builder.AddComponentParameter(22, "Rows", _sales);
			builder.AddComponentParameter(23, "RowClass", new Func<SaleSummary, string?>(RowClass));
			// Creating the callback with this as receiver re-renders the component after the
			// click, which moves the highlight and re-evaluates the button's disabled state.
			builder.AddComponentParameter(24, "OnRowClick",
				EventCallback.Factory.Create<SaleSummary>(this, (SaleSummary it) => { _chosen = it; }));
			// A double click chooses and resumes in one step, so it reaches ResumeAsync without
			// passing through the disabled button.
			builder.AddComponentParameter(25, "OnRowDoubleClick",
				EventCallback.Factory.Create<SaleSummary>(this, (SaleSummary it) =>
				{
					_chosen = it;
					return ResumeAsync();
				}));
			builder.CloseComponent();
		}

		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		// Where a column filters, it pairs display text with a raw value. The date column shows
		// local time as day-month-year hours:minutes but filters on the unconverted CompletedAt.
		// The total column shows Danish N2 text, for example 1234.5 as "1.234,50", while filtering
		// and summing on the number itself.
		_columns = new[]
		{
			new GridColumn<SaleSummary> { Key = "Identifier", Caption = T["Nummer"], Text = it => it.Number },
			new GridColumn<SaleSummary>
			{
				Key = "CreatedAt", Caption = T["Dato"], Filter = GridFilterKind.DateRange,
				Text = it => it.CompletedAt.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish),
				Date = it => it.CompletedAt
			},
			new GridColumn<SaleSummary> { Key = "Customer", Caption = T["Kunde"], Text = it => it.CustomerName ?? "" },
			new GridColumn<SaleSummary>
			{
				Key = "State", Caption = T["Tilstand"], Filter = GridFilterKind.Options,
				Text = it => it.IsOnLoan ? T["Udlånt"] : T["Reserveret"]
			},
			new GridColumn<SaleSummary> { Key = "Operator", Caption = T["Sælger"], Text = it => it.OperatorName ?? "" },
			new GridColumn<SaleSummary>
				{ Key = "CashRegister", Caption = T["Kasse"], Text = it => it.CashRegisterName ?? "", InitiallyHidden = true },
			new GridColumn<SaleSummary>
			{
				Key = "Total", Caption = T["Beløb"], Filter = GridFilterKind.NumberRange,
				Text = it => it.Total.ToString("N2", Danish), Number = it => it.Total, Sum = true
			}
		};

		// The await lets the component render once with _sales still null, so the waiting text
		// shows during the fetch. OutOfMemoryException is left to propagate.
		try
		{
			_sales = await History.ReservedAsync();
		}
		catch (Exception failure) when (failure is not OutOfMemoryException)
		{
			// _sales becomes an empty list so the grid replaces the waiting text. The message
			// tells an OfflineException apart from any other failure.
			Errors.Log(failure);
			_sales = Array.Empty<SaleSummary>();
			_error = failure is OfflineException ? T["Sapera kan ikke nås lige nu."] : T["De reserverede salg kunne ikke hentes fra Sapera."];
		}
	}

	/// <summary>
	/// A fixed da-DK culture keeps dates and amounts in Danish format whatever the machine's
	/// culture is, and one static instance serves every page.
	/// </summary>
	private static readonly System.Globalization.CultureInfo Danish =
		System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	/// <summary>The highlighted row follows a single click; a double click goes straight through.</summary>
	private string? RowClass(SaleSummary sale) => sale == _chosen ? "grid-row-on" : null;

	/// <summary>
	/// This repeats the button's disabled test because the double-click path arrives here without
	/// it.
	/// </summary>
	private Task ResumeAsync() => _chosen?.SaperaId is null ? Task.CompletedTask : OnResume.InvokeAsync(_chosen);
}
