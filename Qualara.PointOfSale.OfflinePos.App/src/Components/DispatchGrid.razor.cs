using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Dispatches from the sales one opens — the same shape as SalesGrid (a date
/// range, the same quick filters, its own saved views under
/// "FinancialDispatchesList") so the salesperson can ask how much worked out
/// of these dispatches. The dispatches move money only when they are
/// invoiced, and that is a column.
/// </summary>
public class DispatchGrid : ComponentBase
{
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
	/// <summary>
	/// The list name depends on RelatedKind, so saved views and quick filters stay separate for
	/// each kind of related list.
	/// </summary>
	private string ListName => RelatedLists.Name(RelatedKind, "FinancialDispatchesList");
	private IReadOnlyList<GridColumn<DispatchRow>> _columns = [];
	private IReadOnlyList<GridQuickFilter> _shared = [];

	[Inject] private TimeProvider Time { get; set; } = default!;
	[Inject] private SaperaListStates ListStates { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>The report driving the table — see the parameter of the same
	/// name on SalesGrid.</summary>
	[Parameter, EditorRequired] public string RelatedKind { get; set; } = "";
	[Parameter, EditorRequired] public IReadOnlyList<DispatchRow> Rows { get; set; } = [];

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<DataGrid<DispatchRow>>(0);
		builder.AddComponentParameter(1, "Name", ListName);
		builder.AddComponentParameter(2, "Columns", _columns);
		builder.AddComponentParameter(3, "Rows", Rows);
		builder.AddComponentParameter(4, "SharedQuickFilters", _shared);
		builder.AddComponentParameter(5, "SavesToSapera", true);
		// As in DiscountGrid, one fixed class for every row.
		builder.AddComponentParameter(6, "RowClass", (Func<DispatchRow, string>)(_ => "dispatch-row"));
		builder.CloseComponent();
	}

	protected override async Task OnInitializedAsync()
	{
		_columns = [
			new() { Key = "Identifier", Caption = T["Levering"], Text = it => it.Identifier },
			new() { Key = "CreatedAt", Caption = T["Dato"], Filter = GridFilterKind.DateRange,
				Text = it => it.At?.ToLocalTime().ToString("dd-MM-yy", Danish) ?? "",
				Date = it => it.At },
			new() { Key = "State", Caption = T["Status"], Filter = GridFilterKind.Options,
				Text = it => it.State },
			new() { Key = "IsInvoiced", Caption = T["Faktureret"], Filter = GridFilterKind.YesNo,
				Text = it => it.IsInvoiced ? T["Ja"] : "", Flag = it => it.IsInvoiced },
			new() { Key = "TotalAmount", Caption = T["Total"], Filter = GridFilterKind.NumberRange,
				Text = it => it.Total.ToString("N2", Danish),
				Number = it => it.Total, Sum = true }];
		// Columns are set before the await so the grid can render them while saved states load; a
		// failure there is only logged and leaves no shared quick filters.
		try
		{
			var states = await ListStates.ForListAsync(ListName);
			// Quick filters are resolved against today's local date, so relative ranges like "this
			// week" move with the clock provided by TimeProvider.
			_shared = states.ToQuickFilters(_columns, Time.GetLocalNow().Date);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException) { Errors.Log(ex); }
	}
}
