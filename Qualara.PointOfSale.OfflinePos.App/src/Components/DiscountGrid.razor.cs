using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Discounts for a customer — what, how much, and from and until
/// when, with dates in Danish format.</summary>
public class DiscountGrid : ComponentBase
{
	/// <summary>
	/// Danish culture is fixed so dates read the same whatever the device's own culture is.
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
	private IReadOnlyList<GridColumn<DiscountRow>> _columns = [];

	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<DataGrid<DiscountRow>>(0);
		builder.AddComponentParameter(1, "Name", Name);
		builder.AddComponentParameter(2, "Columns", _columns);
		builder.AddComponentParameter(3, "Rows", Rows);
		// Every row gets the same class; the row itself is ignored.
		builder.AddComponentParameter(4, "RowClass", (Func<DiscountRow, string>)(_ => RowClass));
		builder.CloseComponent();
	}

	protected override void OnInitialized() =>
		_columns = [
			new() { Key = "DisplayName", Caption = T["Rabat"],
				Text = it => it.Name },
			new() { Key = "Amount", Caption = T["Beløb"],
				Text = it => it.Amount ?? "" },
			new() { Key = "From", Caption = T["Fra"], Filter = GridFilterKind.DateRange,
				Text = it => it.From?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.From },
			new() { Key = "To", Caption = T["Til"], Filter = GridFilterKind.DateRange,
				Text = it => it.To?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.To }];

	/// <summary>The report driving the table — see the parameter of the same
	/// name on SalesGrid.</summary>
	[Parameter, EditorRequired] public IReadOnlyList<DiscountRow> Rows { get; set; } = [];

	/// <summary>Use a different grid name where one query drives two tables.</summary>
	[Parameter] public string Name { get; set; } = "CustomerDiscounts";

	/// <summary>The CSS class given to every row.</summary>
	[Parameter] public string RowClass { get; set; } = "customer-discount";
}
