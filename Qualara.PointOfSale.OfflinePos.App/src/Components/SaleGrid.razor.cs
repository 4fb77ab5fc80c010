/*
 * Builds the six column definitions of a sales grid, then reads the stored state of the list named
 * by ListName and turns it into quick filters. Last, it loads the sales for whichever of the three
 * filter ids is set. The two loads run one after the other in separate try blocks. A failed filter
 * load is only logged and leaves the filters empty. A failed sales load leaves empty rows and an
 * error message.
 */
using System.Globalization;

using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;

using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The Kasseliste <c>RelatedEntitySalesList</c> on <see cref="DataGrid{T}"/> — one grid for
/// kunde, produktpost and produkt.
///
/// Exactly one of <see cref="CustomerId"/>, <see cref="ProductInstanceId"/> and
/// <see cref="ProductId"/> is given; an instance's whole age counts, so <c>ProductInstanceId</c>
/// passes no date range to <see cref="SalesHistory.ForInstanceAsync"/>.
/// </summary>
public partial class SaleGrid
{
	private const string ListName = "RelatedEntitySalesList";

	/// <summary>
	/// Used for both the completion time text and the amount text, so separators follow da-DK
	/// whatever the current culture is.
	/// </summary>
	private static readonly System.Globalization.CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	[Inject] private TimeProvider Time { get; set; } = null!;

	[Inject] private SaperaListStates ListStates { get; set; } = null!;

	[Inject] private SalesHistory History { get; set; } = null!;

	[Inject] private Shared.Components.UiErrors Errors { get; set; } = null!;

	[Inject] private Store.Localization.Texts T { get; set; } = null!;

	/// <summary>Filter by customer.</summary>
	[Parameter] public int? CustomerId { get; set; }

	/// <summary>Filter by product instance — its whole age counts.</summary>
	[Parameter] public int? ProductInstanceId { get; set; }

	/// <summary>Filter by product.</summary>
	[Parameter] public int? ProductId { get; set; }

	/// <summary>Invoked with the clicked row — the parent navigates.</summary>
	[Parameter] public EventCallback<SaleSummary> OnRowClick { get; set; }

	/// <inheritdoc cref="DataGrid{T}.RowClass"/>
	[Parameter] public Func<SaleSummary, string>? RowClass { get; set; }

	/// <inheritdoc cref="DataGrid{T}.ScrollToMarked"/>
	[Parameter] public bool ScrollToMarked { get; set; }


	private IReadOnlyList<GridColumn<SaleSummary>> _columns = [ ];

	/// <summary>
	/// Stays null until OnInitializedAsync has finished loading the sales.
	/// </summary>
	private IReadOnlyList<SaleSummary>? _rows;

	private IReadOnlyList<GridQuickFilter> _shared = [ ];

	private string? _error;


	protected override async Task OnInitializedAsync()
	{
		_columns =
		[
			new GridColumn<SaleSummary>
			{
				// The shown text is converted to local time, but Date hands the raw CompletedAt
				// value to the date range filter.
				Key = "CompletedAt", Caption = T["Afsluttet"],
				Filter = GridFilterKind.DateRange, Text = Sale => Sale.CompletedAt.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish),
				Date = Sale => Sale.CompletedAt
			},
			new GridColumn<SaleSummary> { Key = "Identifier", Caption = T["Nummer"], Text = Sale => Sale.Number },
			new GridColumn<SaleSummary>
			{
				Key = "CashRegister", Caption = T["Kasse"], Filter = GridFilterKind.Options,
				Text = Sale => Sale.CashRegisterName ?? ""
			},
			new GridColumn<SaleSummary>
			{
				Key = "SaleOperator", Caption = T["Sælger"], Filter = GridFilterKind.Options,
				Text = Sale => Sale.OperatorName ?? ""
			},
			new GridColumn<SaleSummary>
			{
				Key = "Customer", Caption = T["Kunde"], Text = Sale => Sale.CustomerName ?? "",
				InitiallyHidden = true
			},
			new GridColumn<SaleSummary>
			{
				Key = "TotalAmount", Caption = T["Beløb"], Filter = GridFilterKind.NumberRange,
				SupportsExcludeZero = true, Text = Sale => Sale.Total.ToString("N2", Danish),
				Number = Sale => Sale.Total, Sum = true
			}
		];

		try
		{
			// The quick filters need the columns built above, so this must come after _columns is
			// set; today's local date is passed along with them.
			_shared = (await ListStates.ForListAsync(ListName)).ToQuickFilters(_columns, Time.GetLocalNow().Date);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			Errors.Log(e);
		}

		try
		{
			// Checked in this order, so a set CustomerId wins over the other two ids. With no id
			// set, the grid gets an empty list and no call is made.
			_rows = CustomerId is { } Customer
				? await History.ForCustomerAsync(Customer)
				: ProductInstanceId is { } Instance
					? await History.ForInstanceAsync(Instance)
					: ProductId is { } Product
						? await History.ForProductAsync(Product)
						: [ ];
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// Rows become empty rather than null, and the message returned by Errors.Report is
			// kept in _error.
			_rows = [ ];
			_error = Errors.Report(e);
		}
	}
}
